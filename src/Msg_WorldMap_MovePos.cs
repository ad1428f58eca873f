/*
 * Runs the world-map popup where the user enters two coordinates. Both input fields are clamped to
 * 0 through 1200 on open, on every edit and at the end of editing. GetX and GetY parse the stored
 * text, so they return clamped values. aobjValue's first two entries set the starting values, and
 * the whole array also formats the title.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_WorldMap_MovePos : Mgr, IMsgEvent
{
  [System.Serializable]
  private struct SUI
  {
    public Text txtTitle;
    public InputField[] paInput;
  }
  [SerializeField] private SUI m_sUI;

  public void Set_Active(int nMsgNo, object[] aobjValue)
  {
    Set_Value(0, (int)aobjValue[0]);
    Set_Value(1, (int)aobjValue[1]);

    m_sUI.txtTitle.text = m_pStr.Get_PopupMsg(29, aobjValue);

    gameObject.SetActive(true);
  }

  public void OnValueChange(int nPos)
  {
    // An empty field becomes 0, which keeps the parse below from seeing empty text.
    Set_Value(nPos, m_sUI.paInput[nPos].text.Length < 1 ? 0 : int.Parse(m_sUI.paInput[nPos].text));
  }

  public void OnvalueEnd(int nPos)
  {
    Set_Value(nPos, m_sUI.paInput[nPos].text.Length < 1 ? 0 : int.Parse(m_sUI.paInput[nPos].text));
  }

  private void Set_Value(int nPos, int nValue)
  {
    if (nValue < 0)
    {
      nValue = 0;
    }
    else if (nValue > 1200)
    {
      nValue = 1200;
    }
    m_sUI.paInput[nPos].text = new StringBuilder().Append(nValue).ToString();
  }

  public int GetX()
  {
    return int.Parse(m_sUI.paInput[0].text);
  }

  public int GetY()
  {
    return int.Parse(m_sUI.paInput[1].text);
  }

  public void YesBtn()
  {
    m_pMsg.YesBtn();
  }

  public void NoBtn()
  {
    m_pMsg.NoBtn();
  }
}

/*
 * Lets the player place beads into a general's three stat rows. Set_Gen stores the general and
 * resets the mode. Set_UI writes labels, and Set_StatUI draws bead icons, then SetState enables
 * only the slots Check_Add allows and SetBtnValue shows item counts. Select_BeadBtn toggles the
 * selected bead kind. A slot tap through one of the three stat handlers calls Set_AddStet, which
 * checks again and asks the general to set the bead, redrawing on success. Update repaints button
 * backgrounds from the mode and pulses the touch markers.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Gen_AddStat : Mgr, IInterEvent
{
    /// <summary>
    /// BLUE_UP to RAINBOW_UP equal 1 to 3, matching button index + 1 in Select_BeadBtn and Update
    /// and bead kinds 0 to 2 in Set_AddStet.
    /// </summary>
    private enum EAddState
    {
        NORMAL = 0,
        BLUE_UP,
        RED_UP,
        RAINBOW_UP,
        END
    }

    [System.Serializable]
    private struct SBeadUI
    {
        public Image imgIcon;
        public GameObject objTouchAni;
    }

    [System.Serializable]
    private struct SStatUI
    {
        public Text     txtLabel;
        public Text     txtValue;

        public SBeadUI[] asBead;
    }

    [System.Serializable]
    private struct SBtnUI
    {
        public Button btn;
        public Image imgBG;
        public Text  txtCnt;
    }

    [System.Serializable]
    private struct SUI
    {
        public UITItle      pTitle;
        public GenCard      pGen;

        public SStatUI[]    asStat;
        public SBtnUI[]     asBtn;
    }

    [SerializeField]
    private SUI             m_sUI;

    [SerializeField]
    private Sprite[]        m_asprBtn;

    private General         m_pGen;

    /// <summary>
    /// The selected bead kind; NORMAL means no button is selected.
    /// </summary>
    private EAddState       m_eEAddMode;

    public void Set_Active() { }

    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    public void Set_Gen(General pGen)
    {
        m_pGen = pGen;
        m_eEAddMode = EAddState.NORMAL;

        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(166));

        m_sUI.pGen.Set_GanData(m_pGen, false, null);

        // Rows 0 to 2 take label messages 23 to 25, and every button starts with the unselected
        // sprite.
        for (int i = 0; i < 3; ++i)
        {
            m_sUI.asStat[i].txtLabel.text = m_pStr.Get_InterMsg(23 + i);

            m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[0];
        }

        Set_StatUI();
    }

    private void Set_StatUI()
    {
        int nPos;
        // Slots below this count show the general's bead value; the others get the -1 icon and
        // have their touch marker hidden.
        int nMaxSlot = m_pGen.Get_GenMaxAddStet();

        for (int i = 0; i < 3; ++i)
        {
            m_sUI.asStat[i].txtValue.text = m_pUtil.CommaValue(m_pGen.Get_Stat(i));
            {
                int cnt = m_sUI.asStat[i].asBead.Length;

                for (nPos = 0; nPos < cnt; ++nPos)
                {
                    if (nPos < nMaxSlot)
                    {
                        m_sUI.asStat[i].asBead[nPos].imgIcon.sprite = m_pRes.Get_GenBeadIcon(m_pGen.m_abyBead[i][nPos]);
                        m_sUI.asStat[i].asBead[nPos].imgIcon.SetNativeSize();
                    }
                    else
                    {
                        m_sUI.asStat[i].asBead[nPos].imgIcon.sprite = m_pRes.Get_GenBeadIcon(-1);
                        m_sUI.asStat[i].asBead[nPos].imgIcon.SetNativeSize();
                        m_sUI.asStat[i].asBead[nPos].objTouchAni.SetActive(false);
                    }
                }
            }
        }

        SetState();

        SetBtnValue();
    }

    private void SetBtnValue()
    {
        for (int i = 0; i < 3; ++i)
        {
            // Counts the expendable item with index i, the same index the matching bead button
            // uses.
            int nCnt = (int)m_pUser.Get_ItemCnt(EItemKind.EXPENDABILITYITEM, i, 0);
            m_sUI.asBtn[i].txtCnt.text = new StringBuilder(string.Empty).AppendFormat("x{0}", m_pUtil.Get_NumUnit(nCnt)).ToString();
        }
    }

    private void SetState()
    {
        // Only slots below the max count are updated here; the others keep the state Set_StatUI
        // gave them.
        int nMaxSlot = m_pGen.Get_GenMaxAddStet();

        for (int i = 0; i < 3; ++i)
        {
            for (int nPos = 0; nPos < nMaxSlot; ++nPos)
            {
                if (Check_Add(i, nPos) == true)
                {   // true == 조작 가능
                    m_sUI.asStat[i].asBead[nPos].objTouchAni.SetActive(true);
                    m_sUI.asStat[i].asBead[nPos].imgIcon.GetComponent<Button>().enabled = true;
                }
                else
                {   // false == 조작 불가능
                    m_sUI.asStat[i].asBead[nPos].objTouchAni.SetActive(false);
                    m_sUI.asStat[i].asBead[nPos].imgIcon.GetComponent<Button>().enabled = false;
                }
            }
        }
    }

    private bool Check_Add(int eStat, int nPosition)
    {
        // Threshold by mode: NORMAL 1, BLUE_UP 3, RED_UP 5, RAINBOW_UP 6. A slot passes only if
        // its current value is below it, so in RED_UP a slot holding 3 passes and one holding 5
        // does not.
        int nCheck = 1;
        switch (m_eEAddMode)
        {
            case EAddState.BLUE_UP:
                nCheck = 3;
                break;
            case EAddState.RED_UP:
                nCheck = 5;
                break;
            case EAddState.RAINBOW_UP:
                nCheck = 6;
                break;
        }

        // Positions at or past the general's current limit are refused.
        if (m_pGen.Get_GenNowMaxAddStet() <= nPosition)
            return false;

        {
            int nMaxSlot = m_pGen.Get_GenMaxAddStet();

            // Slots fill left to right: if the first empty slot lies before the requested one, the
            // request is refused. With beads [4,0,0], position 2 is refused and position 1 goes on
            // to the value check. With no empty slot, the loop ends without refusing.
            for (int nPos = 0; nPos < nMaxSlot; ++nPos)
            {
                if (m_pGen.m_abyBead[eStat][nPos] == 0)
                {
                    if (nPos < nPosition)
                        return false;

                    break;
                }
            }
        }

        if (m_pGen.m_abyBead[eStat][nPosition] < nCheck)
            return true;

        return false;
    }

    private void Set_AddStet(int eStat, int nPosition)
    {
        if (Check_Add(eStat, nPosition) == false)
            return;

        // In NORMAL mode nBead stays -1 and is still passed on; Check_Add in that mode lets only
        // empty slots through.
        int nBead = -1;

        switch (m_eEAddMode)
        {
            case EAddState.BLUE_UP:
                nBead = 0;
                break;
            case EAddState.RED_UP:
                nBead = 1;
                break;
            case EAddState.RAINBOW_UP:
                nBead = 2;
                break;
        }

        // The UI is redrawn only when the callback reports code 0.
        m_pGen.Set_Bead(eStat, nPosition, nBead, (nCode) =>
        {
            if (nCode == 0)
            {
                Set_StatUI();
            }
        });
    }

    public void Str_AddStat_Btn(int nPos)
    {
        // Stat row 0.
        Set_AddStet(0, nPos);
    }

    public void Lead_AddStat_Btn(int nPos)
    {
        // Stat row 1.
        Set_AddStet(1, nPos);
    }

    public void Int_AddStat_Btn(int nPos)
    {
        // Stat row 2.
        Set_AddStet(2, nPos);
    }

    public void Select_BeadBtn(int nPos)
    {
        // With none of this bead owned, the purchase popup opens, and the mode below still
        // changes.
        int nCnt = (int)m_pUser.Get_ItemCnt(EItemKind.EXPENDABILITYITEM, nPos, 0);
        if (nCnt < 1)
        {
            object[] ao = new object[2] { nPos, null };
            m_pMsg.Set_Msg(EMsgPopup.Msg_BuyBead, 0, ao, (eBtn, objMsg) =>
            {
                Msg_BuyBead pMsg = ((GameObject)objMsg).GetComponent<Msg_BuyBead>();
            });
        }

        // Buttons 0 to 2 select BLUE_UP to RAINBOW_UP, and pressing the selected one again returns
        // to NORMAL; for example, pressing 1 twice goes RED_UP, then NORMAL.
        EAddState nMode = (EAddState)(1 + nPos);
        if (m_eEAddMode == nMode)
            nMode = EAddState.NORMAL;

        m_eEAddMode = nMode;
        SetState();

        // The pressed button is highlighted even when the mode returned to NORMAL; Update repaints
        // from the mode on the next frame.
        for (int i = 0; i < 3; ++i)
        {
            if (i == nPos)
                m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[1];
            else
                m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[0];
        }
    }

    private void Update()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[0];

            // A button is highlighted when the mode minus 1 equals its index, so NORMAL highlights
            // none.
            if ((int)m_eEAddMode - 1 == i)
                m_sUI.asBtn[i].imgBG.sprite = m_asprBtn[1];
        }

        Set_BeadSize();
    }

    /// <summary>
    /// One direction flag and one size are shared by every marker.
    /// </summary>
    bool m_bScaledUP = true;
    Vector2 m_vScaledSize = Vector3.one;
    /// <summary>
    /// The shared size moves 0.005 per slot per frame, so its speed grows with the number of slots.
    /// While the size runs from 1.0 to 1.5, markers are held at scale 1. Above 1.5 the size turns
    /// to shrink and is applied down to 0.01, then grows again.
    /// </summary>
    void Set_BeadSize()
    {
        float fScaleSpeed = 0.005f;

        // Update can run before Set_Gen supplies a general.
        if (m_pGen == null) return;

        int nMaxSlot = m_pGen.Get_GenMaxAddStet();

        for (int i = 0; i < 3; ++i)
        {
            for (int nPos = 0; nPos < nMaxSlot; ++nPos)
            {
                if (m_bScaledUP == true)
                {
                    m_vScaledSize.x += fScaleSpeed;
                    m_vScaledSize.y += fScaleSpeed;

                    if (m_vScaledSize.x > 1.0f)
                    {
                        if (m_vScaledSize.x > 1.5f)
                        {
                            m_bScaledUP = false;
                        }
                        else
                        {
                            m_sUI.asStat[i].asBead[nPos].objTouchAni.transform.localScale = Vector2.one;
                        }
                        continue;
                    }
                }
                else
                {
                    m_vScaledSize.x -= fScaleSpeed;
                    m_vScaledSize.y -= fScaleSpeed;

                    if (m_vScaledSize.x < 0.01f)
                    {
                        m_bScaledUP = true;
                    }
                }

                m_sUI.asStat[i].asBead[nPos].objTouchAni.transform.localScale = m_vScaledSize;
            }
        }
    }
}

/*
 * Popup for disbanding troops of one type and level. The amount is chosen with a slider, an input
 * field or the step buttons, and all of these go through Set_Cnt. YesBtn sends the amount to the
 * server and stores the new total the reply returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

//군대감축
public class Msg_Army_Retire : Mgr, IMsgEvent
{
    [System.Serializable]
    public struct SUI
    {
        public Text txtTitle;
        public CustomText ptxtInfo;

        public Text txtBtnUse;
        public Text txtBtnCancel;

        public SArmyInfo sArmy;
    }

    [System.Serializable]
    public struct SArmyInfo
    {
        [HideInInspector]
        //선택한 군대 레벨
        public int nSelectLV;
        [HideInInspector]
        //선택한 군대 종류
        public EArmyType eSelectArmy;

        //군대 이름
        public Text txtArmyName;
        //군대 숫자
        public Text txtArmyCnt;
        //군대 이미지
        public Image imgIcon;
        //군대 감축 숫자 슬라이더
        public Slider sliCnt;
        public InputField pInput;
    }

    public SUI m_sUI;

    private TArmyData m_pTArmy;

    private int m_nSelectPos;
    private int m_nLvPos;

    //해산시킬 병력 수
    private int m_nCnt = 0;
    //병력 해산을 해서 제공받는 병사수
    private int m_nValue = 0;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        // aobjValue holds the troop type index and the level index; both index m_pTool.m_apArmy
        // and the user's army counts.
        m_nSelectPos = (int)aobjValue[0];
        m_nLvPos = (int)aobjValue[1];

        m_pTArmy = m_pTool.m_apArmy[m_nSelectPos][m_nLvPos];

        // The most that can be disbanded is everything held at that type and level.
        m_sUI.sArmy.sliCnt.maxValue = m_pUser.m_apArmyCnt[m_nSelectPos][m_nLvPos].m_lTotalCnt;

        Select_Army(m_nSelectPos);

        // 슬라이더 최소값.
        m_sUI.sArmy.sliCnt.minValue = 1.0f;
        // Set_UI starts the amount at this minimum of 1.
        Set_UI();

        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(769);

        m_sUI.sArmy.txtArmyCnt.text = new StringBuilder().AppendFormat("/ {0}"
            , m_pUtil.CommaValue(m_pUser.m_apArmyCnt[m_nSelectPos][m_nLvPos].m_lTotalCnt)).ToString();
        // The level shown is the level index exactly as passed in.
        m_sUI.sArmy.txtArmyName.text = new StringBuilder().AppendFormat("Lv. {0} {1}", m_nLvPos, m_pTArmy.strName).ToString();
        m_sUI.sArmy.imgIcon.sprite = m_pRes.Get_ArmyIllust(m_pTArmy.byImgIdx);

        Set_Cnt((int)m_sUI.sArmy.sliCnt.minValue);

        m_sUI.ptxtInfo.text = m_pStr.Get_InterMsg(770);

        m_sUI.txtBtnUse.text = m_pStr.Get_InterMsg(677);
        m_sUI.txtBtnCancel.text = m_pStr.Get_InterMsg(277);
    }

    public void Select_Army(int nArmy)
    {
        m_sUI.sArmy.eSelectArmy = (EArmyType)nArmy;
    }


    public void YesBtn()
    {
        object[] aobjValue = new object[3];
        aobjValue[0] = m_sUI.sArmy.eSelectArmy;
        aobjValue[1] = m_nLvPos;
        // Only the slider's value is sent, so input text that was never applied is ignored.
        aobjValue[2] = (int)m_sUI.sArmy.sliCnt.value;
        m_pNet.PushCmd(EProtocol.REQ_BUILD_TROOP_DEL, true, aobjValue, delegate (NetData data, ushort ushOutCode)
        {
            // On a non-zero result code the base error message is shown and the popup stays open.
            if (ushOutCode != 0)
            {
                m_pNet.Start_ErrorMsg_Base(null);
                return;
            }
            // The reply carries the troop type and level as single bytes and the new total as a
            // 64-bit count, which replaces the stored total.
            EArmyType eArmyType = (EArmyType)data.m_pData.ReadInt8();
            int nLv = data.m_pData.ReadInt8();
            long lCount = data.m_pData.ReadInt64();
            m_pUser.m_apArmyCnt[(int)eArmyType][nLv].m_lTotalCnt = lCount;

            m_pMsg.YesBtn();
        });
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }

    private void Set_Cnt(int nCnt)
    {
        // Assigning to the slider clamps the amount to its range, and the text is rewritten from
        // the clamped value. For example, typing 999 with 500 held shows 500, and DownBtn at 1
        // stays at 1.
        m_sUI.sArmy.sliCnt.value = nCnt;
        m_sUI.sArmy.pInput.text = new StringBuilder().Append(m_sUI.sArmy.sliCnt.value).ToString();
    }

    public void OnValueChanged_Slider()
    {
        Set_Cnt((int)m_sUI.sArmy.sliCnt.value);
    }

    public void OnValueChanged_InputField()
    {
        int nCnt;
        // Text that does not parse as an int, such as an empty field, is left as typed until
        // editing ends.
        if (int.TryParse(m_sUI.sArmy.pInput.text, out nCnt))
        {
            Set_Cnt(nCnt);
        }
    }

    public void Value_ChangeEnd()
    {
        int nCnt;
        if (!int.TryParse(m_sUI.sArmy.pInput.text, out nCnt))
        {
            // When editing ends with unreadable text, the field is restored to the current slider
            // amount.
            nCnt = (int)m_sUI.sArmy.sliCnt.value;
        }
        Set_Cnt(nCnt);
    }

    public void UpBtn()
    {
        Set_Cnt((int)m_sUI.sArmy.sliCnt.value + 1);
    }

    public void DownBtn()
    {
        Set_Cnt((int)m_sUI.sArmy.sliCnt.value - 1);
    }
}

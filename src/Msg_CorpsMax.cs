/*
 * Shows the corps-count limit and offers two ways onward: the building study list or the VIP
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_CorpsMax : Mgr, IMsgEvent
{
    [SerializeField] CustomText    m_pTxtMsg;

    public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        long[] alValue = new long[5];
        m_pMula.Get_UserInfoEffValue(EUserValue.WORLD_CORPS_CNT, alValue);

        aobjValue = new object[1];
        // The incoming values are replaced by one number: slot 2, plus slot 2 scaled by slot 3 in
        // thousandths, plus slot 4. With 5, 200 and 1 that is 5 + 1 + 1 = 7, and the integer
        // division drops any fraction.
        aobjValue[0] = (alValue[2] + alValue[2] * alValue[3] / 1000L + alValue[4]);
        m_pTxtMsg.text = m_pStr.Get_PopupMsg(nMsgNo, aobjValue);
        gameObject.SetActive(true);
    }

    public void View_WarStudy()
    {
        // Scans from the list's end for a building with image index 5. Outside PLAY it only closes
        // popups and switches state, without opening the study list.
        int n = m_pUser.m_listBuild.Count - 1;
        for (; n > -1; n--)
        {
            if (m_pUser.m_listBuild[n].m_lImgIdx == 5)
            {
                if (m_pMgr.m_eMainState != EMainState.PLAY)
                {
                    m_pMsg.MsgPop_Init();
                    m_pMgr.MainStateChange(EMainState.PLAY);
                    return;
                }
                else
                {
                    m_pInter.State_Change(EInterState.Inter_BuildStudyList);
                    m_pInter.m_tfNowInter.GetComponent<Inter_BuildStudyList>().Set_Build(m_pUser.m_listBuild[n]);
                    m_pMsg.MsgPop_Init();
                    return;
                }                
            }
        }

        m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(150), m_pTool.m_apBuild[5].strName).ToString());
    }

    public void View_VipUI()
    {
        m_pInter.State_Change(EInterState.Inter_VipState);
        m_pMsg.MsgPop_Init();
    }
}

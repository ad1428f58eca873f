/*
 * Treasure level-up popup. Set_Active stores the treasure, and Set_UI shows the price against the
 * first resource, the count of one consumable item with a toggle for using it, and two columns of
 * the treasure's three stats. Set_DefBtn saves the toggle to PlayerPrefs, and IS_DefCheck reports
 * its current state. Yes and No forward to the message manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Msg_Tr_LvUp : Mgr, IMsgEvent {
    [System.Serializable]
    struct SDefItem
    {
        public Text txtLabel;
        public Image imgIcon;
        public Text txtCnt;
        public Toggle pToggle;
    }

    [System.Serializable]
    struct sTrInfo
    {
        public Text txtName;
        public Image imgIcon;
        public Text[] atxtStat;
    }

    [System.Serializable]
    struct SUI
    {
        public Text txtPrice;
        public Text txtInfo;
        /// <summary>
        /// Set_UI fills entries 0 and 1, each with three stat texts.
        /// </summary>
        public sTrInfo[] asTr;
        public SDefItem sItem;

        public GameObject objTutoEff;
    }

    [SerializeField] private SUI m_sUI;
    private Treasure m_pTr;
	
	public void Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pTr = (Treasure)aobjValue[0];
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        int nPrice = m_pTr.Get_LvUpPrice();

        // During the tutorial the price is shown as price / price, whatever resource is held.
        if (m_pUser.m_pTuto.m_bISTuto)
        {//튜토리얼 중일때는 무한으로 
            m_sUI.txtPrice.text = new StringBuilder().AppendFormat("{0} </F>{1} / {2}"
                    , m_pStr.Get_InterMsg(184)
                    , m_pUtil.CommaValue(nPrice)
                    , m_pUtil.CommaValue(nPrice)).ToString();
        }
        else if (m_pUser.m_alRes[0] < nPrice)
        {
            // When the first resource is below the price, both numbers are wrapped in red color
            // tags.
            m_sUI.txtPrice.text = new StringBuilder().AppendFormat("{0} </F><color=red>{1} / {2}</color>"
						, m_pStr.Get_InterMsg(184)
						, m_pUtil.CommaValue(m_pUser.m_alRes[0])
						, m_pUtil.CommaValue(nPrice)).ToString();
        }
        else
        {
            m_sUI.txtPrice.text = new StringBuilder().AppendFormat("{0} </F>{1} / {2}"
                        , m_pStr.Get_InterMsg(184)
                        , m_pUtil.CommaValue(m_pUser.m_alRes[0])
                        , m_pUtil.CommaValue(nPrice)).ToString();
        }
        m_sUI.txtInfo.text = m_pStr.Get_PopupMsg(19, null);

        int nCnt = (int)m_pUser.Get_ItemCnt(EItemKind.EXPENDABILITYITEM, 3, 0);
        m_sUI.sItem.txtLabel.text = m_pStr.Get_InterMsg(15);
        m_sUI.sItem.txtCnt.text = new StringBuilder().AppendFormat("x{0}", nCnt).ToString();
        m_sUI.sItem.imgIcon.sprite = m_pRes.Get_ItemKindIcon(EItemKind.EXPENDABILITYITEM, 3);
        // The saved preference defaults to on; the toggle starts on only when the preference is
        // set and at least one item is owned.
        bool bDef = (PlayerPrefs.GetInt("TrDefItemUse", 1) == 1 ? true : false);
        m_sUI.sItem.pToggle.isOn = (nCnt > 0 && bDef);

        int[] aTemp;
        aTemp = new int[3];

        for (int i = 0; i < 2; i++)
        {
            m_sUI.asTr[i].txtName.text = m_pTr.Get_Name(i);
            m_sUI.asTr[i].imgIcon.sprite = m_pRes.Get_Icon(EIcon.TR, m_pTr.m_pTTr.shIcon);
            m_sUI.asTr[i].imgIcon.SetNativeSize();

            // Column 0 values are stored, and a column 1 stat turns red when it exceeds column 0,
            // e.g. 12 against 10.
            for (int j = 0; j < 3; j++)
            {
                int nStat = m_pTr.Get_Stat(j, i);
                m_sUI.asTr[i].atxtStat[j].text = new StringBuilder().AppendFormat("{0} : {1}"
                                , m_pStr.Get_InterMsg(23 + j)
                                , nStat).ToString();
                m_sUI.asTr[i].atxtStat[j].color = Color.white;
                if (i == 0)
                {
                    aTemp[j] = nStat;
                }
                else if (aTemp[j] < nStat)
                {
                    m_sUI.asTr[i].atxtStat[j].color = Color.red;
                }
            }
        }
        m_sUI.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto);
    }

    #region DefCheck
    public bool IS_DefCheck()
    {
        return m_sUI.sItem.pToggle.isOn;
    }

    /// <summary>
    /// Toggle callback: saves the new state, and if it was switched on with no items owned, passes
    /// this popup to m_pMsg.EtcObj.
    /// </summary>
    public void Set_DefBtn()
    {
        m_pSnd.PlayEffSound(1);

        int nCnt = (int)m_pUser.Get_ItemCnt(EItemKind.EXPENDABILITYITEM, 3, 0);
        bool bFlt = m_sUI.sItem.pToggle.isOn;
        PlayerPrefs.SetInt("TrDefItemUse", (m_sUI.sItem.pToggle.isOn ? 1 : 0));
        if (bFlt && nCnt == 0)
        {

            m_pMsg.EtcObj(this);
        }
    }

    #endregion

    #region MsgButton
    public void YesBtn()
    {
        m_pMsg.YesBtn();
    }

    public void NoBtn()
    {
        m_pMsg.NoBtn();
    }
    #endregion
}

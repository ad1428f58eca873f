/*
 * Shows one package's name, its remaining and maximum count and its item list, and gives the
 * package to the user selected on the current King_Manage interface. Set_Data stores the package,
 * and Set_UI redraws everything from it. GiveBtn asks for confirmation, then sends a network
 * request with the selected user's UID and the pack index. On success the reply updates
 * m_pData.m_nNowCnt, the selection is cleared, the interface is reset and Set_UI runs again, so
 * the count text and the button state follow the server's value.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class King_Manage_Package_Item : Mgr
{
	[System.Serializable] struct SUI
	{
		public Text txtTitle;
		public CustomText ptxtInfo;
		public Image imgBtnBg;
		public Text txtBtnLabel;
	}

    [SerializeField] SUI m_sUI;
    [SerializeField] public ScrollRect m_pScroll;
    [SerializeField] RectTransform m_rtfList;
    [SerializeField] RectTransform m_rtfListPrefab;

    /// <summary>
    /// Copies of the package counts taken in Set_UI for display only; GiveBtn checks
    /// m_pData.m_nNowCnt directly instead.
    /// </summary>
    int m_nNowCnt;
    int m_nMaxCnt;
    King_PackageData m_pData;

    public void Set_Data(King_PackageData pData)
    {
        m_pData = pData;
        Set_UI();
    }
    void Set_UI()
    {
        m_sUI.txtTitle.text = m_pData.m_strName;

        m_nNowCnt = m_pData.m_nNowCnt;
        m_nMaxCnt = m_pData.m_nMaxCnt;

        // A count of zero or below shows the text in red, e.g. 0/3, puts the gray material on the
        // button background and disables its Button. A positive count shows it in yellow, clears
        // the material and re-enables the Button, so repeated calls restore either state.
        if(m_nNowCnt <= 0)
        {
            m_sUI.ptxtInfo.text = new StringBuilder().AppendFormat("<color=#ff0000>{0}/{1}</color>", m_nNowCnt, m_nMaxCnt).ToString();
            m_sUI.imgBtnBg.material = m_pRes.m_matGray;
            m_sUI.imgBtnBg.GetComponent<Button>().enabled = false;
        }
        else
        {
            m_sUI.ptxtInfo.text = new StringBuilder().AppendFormat("<color=#ffe400>{0}/{1}</color>", m_nNowCnt, m_nMaxCnt).ToString();
            m_sUI.imgBtnBg.material = null;
            m_sUI.imgBtnBg.GetComponent<Button>().enabled = true;
        }

        Set_ItemList();

        m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(796);
    }
    void Set_ItemList()
    {
        int i = 0;
        int nListMax = m_pData.m_listPack.Count;

        // The list is sized to the pack entry count before filling, so GetChild(i) below needs
        // m_rtfList to hold at least nListMax children.
        m_pUtil.Load_Prefab_List(nListMax, m_rtfList, m_rtfListPrefab);
        m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfListPrefab, nListMax, 10, 10, false, true);
        
        for (i = 0; i < nListMax; i++)
        {
            RectTransform rtfTemp = m_rtfList.GetChild(i).GetComponent<RectTransform>();

            // Children are renamed Item_0, Item_1 and so on by position and shrunk to 80% scale,
            // and each is given its pack entry with fixed extra arguments.
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.localScale = Vector3.one * 0.8f;
            rtfTemp.GetComponent<ItemPack_Small_ListItem>().Set_Data(m_pData.m_listPack[i], false, 0, null);
        }
    }

    // Button
    public void GiveBtn()
    {
        object[] aTemp = new object[2];

        Default_User_Data pUser = m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().m_pSelectedUser;

        // Checks run in order: an exhausted package shows one center message before the selection
        // is checked, and a missing selection shows another. In both cases no popup or request is
        // made.
        if (m_pData.m_nNowCnt <= 0)
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(114)).ToString());
            return;
        }

        if(pUser == null)
        {
            m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(111)).ToString());
            return;
        }

        // Brackets the guild tag only when it is non-empty, e.g. tag ABC and name Hero gives
        // [ABC]Hero, while no tag gives just Hero.
        string strTemp = pUser.m_strGuildTag;
        if (strTemp.Length > 0)
        {
            strTemp = new StringBuilder().AppendFormat("[{0}]", pUser.m_strGuildTag).ToString();
        }

        strTemp = new StringBuilder().AppendFormat("{0}{1}", strTemp, pUser.m_strName).ToString();

        // The confirmation popup receives the formatted receiver name first and the package name
        // second.
        aTemp[0] = strTemp;
        aTemp[1] = m_pData.m_strName;

        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 88, aTemp, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                object[] aReq = new object[2];

                // pUser was captured when the button was pressed, so the request targets that user
                // even if the selection changes while the popup is open.
                aReq[0] = pUser.m_lUID;
                aReq[1] = m_pData.m_nPackIdx;

                m_pNet.PushCmd(EProtocol.REQ_ATK_CASTLE_PACKAGE_SET, true, aReq, delegate (NetData data, ushort ushOutCode)
                {
                    switch (ushOutCode)
                    {
                        case (ushort)ENetErrCode.OK:
                            {
                                // The OK reply carries one signed byte per pack for three packs.
                                // Every byte is read in order to keep the stream position, but
                                // only the byte at m_nPackIdx is kept as the new remaining count;
                                // e.g. with index 1 the second byte is stored and the other two
                                // are discarded.
                                for (int i = 0; i < 3; i ++)
                                {
                                    if(i == m_pData.m_nPackIdx)
                                    {
                                        m_pData.m_nNowCnt = data.m_pData.ReadInt8();
                                    }
                                    else
                                    {
                                        sbyte bNonCheck = data.m_pData.ReadInt8();
                                    }
                                }

                                // The success message reads the name from the current selection,
                                // so it must run before the selection is cleared on the next line.
                                // Reset_UI and Set_UI then redraw with the new count.
                                m_pMsg.Set_CenterMsg(new StringBuilder().AppendFormat(m_pStr.Get_CenterMsg(113), 
                                    m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().m_pSelectedUser.m_strName, 
                                    m_pData.m_strName).ToString());
                                m_pInter.m_tfNowInter.GetComponent<Inter_King_Manage>().m_pSelectedUser = null;
                                m_pInter.Reset_UI();
                                Set_UI();
                            }
                            break;
                        case (ushort)ENetErrCode.ERR_ATK_CASTLE_PACKAGE_CNT: // 남은 수가 부족함.
                            {
                                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(112));
                            }
                            break;

                        // Any other code falls back to the network layer's generic error handling.
                        default:
                            m_pNet.Start_ErrorMsg_Base(null);
                            break;
                    }
                });
            }
        });
    }
}

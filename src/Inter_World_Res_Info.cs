/*
 * Shows a world resource tile's owner, tax, remaining amount and the users gathering on it.
 * Set_Data takes the tile and its detail record and calls Set_UI. Set_UI fills the header and info
 * rows, then calls Set_List to lay out one list item per user. BackCall and UI_Reset rebuild from
 * the same stored pair. While the panel is active, Update keeps the amount current, and
 * GuildDetailBtn and Set_BookMark act on the stored tile.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_World_Res_Info : Mgr, IInterEvent
{
    [SerializeField]
    private SUI m_sUI;

    private WC_Res m_pWCRes;
    private WC_Res_Detail m_pInfo;

    #region DataStruct

    [System.Serializable]
    private struct SBase_Info
    {
        public Text txtName;
        public CustomText ptxtPos;
    }
    [System.Serializable]
    private struct SInfo
    {
        public Text txtLabel;
        public Text txtValue;
    }
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SBase_Info sBase;

        public SInfo sGuild;
        public SInfo sTax;
        public SInfo sRes;
        public SInfo sCorps;

        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    #endregion

    public void Set_Active()
    {
    }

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

    public void Set_Data(WC_Res pRes, WC_Res_Detail pInfo)
    {
        m_pWCRes = pRes;
        m_pInfo = pInfo;
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        EBuildName eBuild = m_pWCRes.Get_BuildIdx();
        m_sUI.pTitle.Set_Title(m_pStr.Get_Post_Build_Pos(eBuild));
        // The building name comes from m_apBuild at the tile's build index, followed by the tile
        // level.
        m_sUI.sBase.txtName.text = new StringBuilder().AppendFormat("{0} LV.{1}",
            m_pTool.m_apBuild[(int)eBuild].strName, m_pWCRes.nLV).ToString();
        m_sUI.sBase.ptxtPos.text = new StringBuilder().AppendFormat("{0} : [{1}:{2}]",
            m_pStr.Get_InterMsg(202), m_pWCRes.nTileX, m_pWCRes.nTileY).ToString();

        m_sUI.sGuild.txtLabel.text = m_pStr.Get_InterMsg(354);
        // Same three cases as for monsters: no owner, several owners (tapping opens a list popup),
        // or one owner shown as "[tag]name".
        int nCnt = m_pInfo.listArea.Count;
        if (nCnt == 0)
        {
            m_sUI.sGuild.txtValue.text = m_pStr.Get_InterMsg(136);
        }
        else if (nCnt > 1)
        {
            m_sUI.sGuild.txtValue.text = m_pStr.Get_InterMsg(359);
        }
        else
        {
            m_sUI.sGuild.txtValue.text = new StringBuilder().AppendFormat("[{0}]{1}"
                , m_pInfo.listArea[0].strTag, m_pInfo.listArea[0].strName).ToString();
        }
        m_sUI.sGuild.txtValue.rectTransform.sizeDelta = new Vector2(m_sUI.sGuild.txtValue.preferredWidth
            , m_sUI.sGuild.txtValue.rectTransform.sizeDelta.y);

        m_sUI.sTax.txtLabel.text = m_pStr.Get_InterMsg(355);
        // nTax is scaled by 0.1 as a decimal, so a stored 125 shows as 12.5%.
        m_sUI.sTax.txtValue.text = new StringBuilder().AppendFormat("{0}%", m_pUtil.CommaValue((decimal)m_pInfo.nTax * 0.1m, 1)).ToString();

        m_sUI.sRes.txtLabel.text = m_pStr.Get_InterMsg(120);
        m_sUI.sRes.txtValue.text = m_pUtil.CommaValue(m_pWCRes.Get_ResCnt());

        m_sUI.sCorps.txtLabel.text = m_pStr.Get_InterMsg(356);
        // The corps count is the number of users in the detail record, the same count Set_List
        // builds rows for.
        m_sUI.sCorps.txtValue.text = new StringBuilder().Append(m_pInfo.listUser.Count).ToString();

        Set_List();
    }

    private void Set_List()
    {
        int i;
        int nCnt = m_pInfo.listUser.Count;
        // Load_Prefab_List must leave at least nCnt children under rtfList, since the loop reads
        // GetChild(i) for each index; Set_List_Size returns the step between items.
        m_pUtil.Load_Prefab_List(nCnt, m_sUI.rtfList, m_sUI.rtfPrefab);
        Vector3 v3Size = m_pUtil.Set_List_Size(m_sUI.pScroll, m_sUI.rtfList, m_sUI.rtfPrefab, nCnt);
        // Items start at x = 2 and each next one is offset by v3Size, so item i sits at (2,0,0) +
        // i × v3Size.
        Vector3 v3Pos = new Vector3(2, 0, 0);
        for (i = 0; i < nCnt; ++i)
        {
            RectTransform rtfTemp = m_sUI.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfTemp.localScale = Vector3.one;
            rtfTemp.anchoredPosition = v3Pos;
            // Each row gets the tile's tag and resource kind together with its own user entry.
            rtfTemp.GetComponent<World_Res_Info_User_ListItem>().Set_Data(m_pWCRes.pClick.strTag, m_pWCRes.eResKind, m_pInfo.listUser[i]);
            v3Pos += v3Size;
        }
    }

    private void Update()
    {
        // Reset every frame while active, so the shown amount follows whatever Get_ResCnt returns
        // at that moment.
        m_sUI.sRes.txtValue.text = m_pUtil.CommaValue(m_pWCRes.Get_ResCnt());
    }

    public void GuildDetailBtn()
    {
        int nCnt = m_pInfo.listArea.Count;
        if (nCnt < 1) return;
        if (nCnt > 1)
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_Res_Area_Guild_List, 0, new object[1] { m_pInfo.listArea });
        }
        else
        {
            Guild_Data pTemp = new Guild_Data();
            pTemp.m_nIdx = m_pInfo.listArea[0].nGID;
            pTemp.Check_GuildInfo(0, true, delegate (int nCode)
            {
                if (nCode == (int)ENetErr.Success)
                {
                    m_pInter.State_Change(EInterState.Inter_GuildDetailInfo);
                    m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(pTemp);
                }
            });
        }
    }

    public void Set_BookMark(int nTileX, int nTileY)
    {
        // The coordinates come from the caller; the name and server number come from the stored
        // tile and the manager.
        m_pUser.Set_BookMark(nTileX, nTileY, m_pWCRes.Get_Name(false), m_pMgr.m_nServerNo);
    }
}

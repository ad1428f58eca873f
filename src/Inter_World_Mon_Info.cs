/*
 * Shows a world monster's details and decides what the attack button does. Set_Data stores the
 * WC_Monster and calls Set_UI, which reads the monster's AI corps entry, swaps in a 3D model under
 * tfMonObj, fills the guild, power, experience and reward texts, and picks the button label.
 * BackCall and UI_Reset rebuild the same view. AtkBtn repeats Set_UI's level check so that the
 * button does what its label says. It either opens the search panel at the highest level the user
 * may attack, or, after corps-count and stamina checks, opens corps selection with this monster as
 * the target.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_World_Mon_Info : Mgr, IInterEvent
{
    [SerializeField]
    private SUI m_sUI;
    /// <summary>
    /// Message ids for the four reward names; Set_UI reads exactly four entries, so asReward must
    /// hold at least four items.
    /// </summary>
    private short[] m_ashNameNo =
    {
        206,
        128,
        420,
        421,
    };

    [System.Serializable]
    private struct SInfo
    {
        public Text txtLabel;
        public Text txtValue;
    }
    [System.Serializable]
    private struct SRewardI_tem
    {
        public Image imgIcon;
        public Text txtName;
    }
    [System.Serializable]
    private struct SUI
    {
        public Text txtTitle;
        public Transform tfMonObj;

        public SInfo sGuild;
        public SInfo sPower;
        public SInfo sExp;

        public Text txtAreaInfo;

        public Text txtAtkMonInfo;
        public Text txtBtnLabel;
        public Text txtRewardLabel;
        public SRewardI_tem[] asReward;
    }

    private WC_Monster m_pMon;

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
    public void Set_Data(WC_Monster pMon)
    {
        m_pMon = pMon;
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        // AI corps data is indexed first by monster level, then by nIdx within that level.
        TAIData pData = m_pTool.m_apAICorps[m_pMon.nLV][m_pMon.nIdx];
        m_sUI.txtTitle.text = new StringBuilder().AppendFormat("{0} LV.{1}", pData.strName, m_pMon.nLV).ToString();

        StringBuilder sb = new StringBuilder().AppendFormat("3D/World/Mon/m_{0}", m_pMon.nLV);
        GameObject objTemp = m_pUtil.LoadPrefab(sb.ToString(), true, null);
        // Only the first child is removed, and Destroy takes effect at the end of the frame, so
        // the old model still sits under tfMonObj while the new one is attached.
        if (m_sUI.tfMonObj.childCount > 0)
        {
            Destroy(m_sUI.tfMonObj.GetChild(0).gameObject, 0);
        }
        if (objTemp != null)
        {
            // The layer is copied to the root and its direct children only, so deeper descendants
            // keep the prefab's layer.
            objTemp.layer = m_sUI.tfMonObj.gameObject.layer;
            for (int i = objTemp.transform.childCount - 1; i > -1; --i)
                objTemp.transform.GetChild(i).gameObject.layer = m_sUI.tfMonObj.gameObject.layer;

            objTemp.transform.SetParent(m_sUI.tfMonObj);
            objTemp.transform.position = m_sUI.tfMonObj.position;
            objTemp.transform.localRotation = Quaternion.Euler(0, -75, 0);
            objTemp.transform.localScale = Vector3.one;
        }

        m_sUI.sGuild.txtLabel.text = new StringBuilder().AppendFormat("{0} :", m_pStr.Get_InterMsg(354)).ToString();
        // Zero owning areas shows one message, several show another (and GuildDetailBtn then opens
        // a list), and exactly one shows "[tag]name".
        int nCnt = m_pMon.pClick.listArea.Count;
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
            m_sUI.sGuild.txtValue.text = new StringBuilder().AppendFormat("[{0}]{1}",
                m_pMon.pClick.listArea[0].strTag, m_pMon.pClick.listArea[0].strName).ToString();
        }
        // The width is fitted to the preferred width only after the text is set, and the current
        // height is kept.
        m_sUI.sGuild.txtValue.rectTransform.sizeDelta = new Vector2(m_sUI.sGuild.txtValue.preferredWidth
            , m_sUI.sGuild.txtValue.rectTransform.sizeDelta.y);

        m_sUI.sPower.txtLabel.text = new StringBuilder().AppendFormat("{0} :", m_pStr.Get_InterMsg(27)).ToString();
        m_sUI.sPower.txtValue.text = m_pUtil.CommaValue(pData.nPower);

        m_sUI.sExp.txtLabel.text = new StringBuilder().AppendFormat("{0} :", m_pStr.Get_InterMsg(324)).ToString();
        m_sUI.sExp.txtValue.text = m_pUtil.CommaValue(m_pMon.pClick.nExp);

        m_sUI.txtAreaInfo.text = m_pStr.Get_InterMsg(360);

        // The highest attackable level is one above the user's kill level, capped at the last
        // index of m_apAICorps. Example: kill level 2 gives 3, and against a level 5 monster 3 <
        // 5, so the hint is shown and the button gets the search label.
        int nAtkMonLV = m_pUser.m_byMonKillLV + 1;
        if (nAtkMonLV > m_pTool.m_apAICorps.Length - 1)
            nAtkMonLV = m_pTool.m_apAICorps.Length - 1;
        if (nAtkMonLV < m_pMon.nLV)
        {
            m_sUI.txtAtkMonInfo.gameObject.SetActive(true);
            m_sUI.txtAtkMonInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(361) + " </▽>",
                nAtkMonLV).ToString();
            m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(362);
        }
        else
        {
            m_sUI.txtAtkMonInfo.gameObject.SetActive(false);
            m_sUI.txtBtnLabel.text = m_pStr.Get_InterMsg(231);
        }
        m_sUI.txtRewardLabel.text = m_pStr.Get_InterMsg(363);
        for (int i = 0; i < 4; ++i)
        {
            m_sUI.asReward[i].txtName.text = m_pStr.Get_InterMsg(m_ashNameNo[i]);
        }
    }

    public void GuildDetailBtn()
    {
        int nCnt = m_pMon.pClick.listArea.Count;
        if (nCnt <= 0) return;
        if (nCnt > 1)
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_Res_Area_Guild_List, 0, new object[1] { m_pMon.pClick.listArea });
        }
        else
        {
            Guild_Data pTemp = new Guild_Data();
            pTemp.m_nIdx = m_pMon.pClick.listArea[0].nGID;
            // pTemp is captured by the callback and handed to the detail panel only on a Success
            // reply; other codes do nothing here.
            pTemp.Check_GuildInfo(0, true, delegate (int nCode)
            {
                if (nCode == (int)ENetErr.Success)
                {
                    m_pInter.State_Change(EInterState.Inter_GuildDetailInfo);
                    // State_Change is expected to have made the new panel current, since
                    // m_tfNowInter is read right after it.
                    m_pInter.m_tfNowInter.GetComponent<Inter_Guild_DetailInfo>().Set_Guild(pTemp);
                }
            });
        }
    }

    public void AtkBtn()
    {
        // Same calculation as in Set_UI; the two must stay in step or the label and the action
        // disagree.
        int nAtkMonLV = m_pUser.m_byMonKillLV + 1;
        if (nAtkMonLV > m_pTool.m_apAICorps.Length - 1)
            nAtkMonLV = m_pTool.m_apAICorps.Length - 1;
        if (nAtkMonLV < m_pMon.nLV)
        {
            // CloseBtn steps back first, then search opens; Set_Search_Type(5) sets the slider
            // maximum to the AI corps range before Set_Value, because Set_Cnt clamps against that
            // maximum.
            CloseBtn();
            m_pInter.State_Change(EInterState.Inter_World_Search);
            Inter_World_Search pInter = m_pInter.m_tfNowInter.GetComponent<Inter_World_Search>();
            pInter.Set_Search_Type(5);
            pInter.Set_Value(nAtkMonLV);
        }
        else
        {
            if (m_pUser.Check_MaxTarToCorps())
            {
                m_pMsg.Set_Msg(EMsgPopup.Msg_CorpsMax, 47, null, delegate (EMsgBtn eBtn, object objMsg) { });
                return;
            }
            // Below 10 stamina, a yes/no popup offers the item list; any other answer steps back
            // one state.
            if (m_pUser.Get_Stamina() < 10)
            {
                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 56, new object[1] { m_pStr.Get_InterMsg(6) }, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pInter.State_Change(EInterState.Inter_ItemList);
                        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, 6);
                    }
                    else m_pInter.Back_StateChange();
                });
            }
            else
            {
                m_pInter.State_Change(EInterState.Inter_Battle_Corps);
                m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(ETarToType.MON_ATK, m_pMon.objLoad.GetComponent<WorldObj>());
            }
        }
    }
}

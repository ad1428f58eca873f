/*
 * Shows the player's idle corps as a scrolling list of slots. For the selected corps it also shows
 * a 12-slot troop panel with the formation, generals, army icons and command-point total.
 * Set_Active picks the first corps, while BackCall and UI_Reset keep the current m_pCorps. All
 * three rebuild the list through Set_CorpsList, which ends by calling Select_Corps to mark the
 * chosen slot and redraw the panel in Set_TroopUI. Button handlers first pass a tutorial gate
 * through Click_Check. They then either call a CorpsData server action and rebuild the list on an
 * OK code, or hand a separate CorpsData to the formation or troop setting screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;

public class Inter_Corps_List : Mgr, IInterEvent
{
    /// <summary>
    /// Background sprite given to every troop slot button on each redraw, whether or not the slot
    /// is used.
    /// </summary>
    [SerializeField] private Sprite m_aspTroopBg;
    [System.Serializable]
    private struct SNone
    {
        public GameObject objActive;
        public Text txtLabel;
        public Text txtBtnLabel;

        public GameObject objTutoEff;
    }
    [System.Serializable]
    private struct STroop
    {
        public Button btnSelect;
        public Text txtGenName;
        public Image imgArmyIcon;
    }

    [System.Serializable]
    private struct SActive
    {
        public GameObject objActive;
        public Text txtFormationName;

        public Text txtCPValue;

        public STroop[] asTroop;
        public GameObject objEditBtn;
        public Text txtStateBtnLabel;
    }
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SNone sNone;
        public SActive sActive;

        public GameObject objTutoEff;
    }

    [SerializeField] private SUI m_sUI;

    [SerializeField] private ScrollRect m_pScroll;
    [SerializeField] private RectTransform m_rtfList;
    [SerializeField] private RectTransform m_rtfPrefab;


    /// <summary>
    /// Corps whose details fill the troop panel; every handler below reads it, so Set_Active or a
    /// later Select_Corps must set it before any button is used.
    /// </summary>
    private CorpsData m_pCorps;







    public void Set_Active()
    {
        // Entry from another screen always starts on the first corps, m_apCorps[0]; BackCall
        // leaves m_pCorps as it was, so a return shows the same corps.
        m_pCorps = m_pUser.m_apCorps[0];
        Set_CorpsList();
        m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 0);
        this.gameObject.SetActive(true);
    }

    public void BackCall()
    {
        Set_CorpsList();
        m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 5);
        this.gameObject.SetActive(true);
    }
    public void UI_Reset()
    { Set_CorpsList(); }



    public void CloseBtn()
    {
        // Click_Check with true returns false to block the close while the tutorial expects some
        // other step.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 1, true))
            return;

        m_pInter.Back_StateChange();
    }








    /// <summary>
    /// Fills the detail panel from m_pCorps: either the empty-state block with a create label, or
    /// the formation name, one cell per troop slot and the CP line.
    /// </summary>
    private void Set_TroopUI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(EInterMsg.TroopSetting));

        //[E_ADD1] : 설정된 부대가 없는경우
        if (m_pCorps.IS_CorpSetting() == false)
        {
            m_sUI.sNone.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto);
            m_sUI.sNone.objActive.SetActive(true);
            m_sUI.sActive.objActive.SetActive(false);
            m_sUI.sNone.txtLabel.text = m_pStr.Get_CenterMsg(ECenterMsg.GS_303);
            m_sUI.sNone.txtBtnLabel.text = m_pStr.Get_InterMsg(EInterMsg.Create);
        }
        else
        {
            //[E_ADD2] : 설정된 부대가 있는 경우
            m_sUI.sNone.objActive.SetActive(false);
            m_sUI.sActive.objActive.SetActive(true);

            TFormationData pTFm = m_pCorps.m_pTFm;
            m_sUI.sActive.txtFormationName.text = pTFm.strName;
            int nSumCp = 0;

            int i;
            // Fixed count of 12 cells: asTroop, the formation's aeAtkType and m_apTroop must each
            // hold at least 12 entries or indexing throws.
            for (i = 0; i < 12; i++)
            {
                Image pSelectImg = m_sUI.sActive.asTroop[i].btnSelect.GetComponent<Image>();
                pSelectImg.sprite = m_aspTroopBg;
                
                // A NONE attack type means the formation has no position here, so the cell is
                // disabled, grayed and left without a name or icon.
                if (pTFm.aeAtkType[i] == EAtkType.NONE)
                {
                    m_sUI.sActive.asTroop[i].btnSelect.enabled = false;
                    pSelectImg.material = m_pRes.m_matGray;
                    m_sUI.sActive.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(false);
                    m_sUI.sActive.asTroop[i].txtGenName.text = string.Empty;
                    m_sUI.sActive.asTroop[i].imgArmyIcon.gameObject.SetActive(false);
                }
                else
                {
                    m_sUI.sActive.asTroop[i].btnSelect.enabled = true;
                    pSelectImg.material = null;

                    // Only slots with a found general add to the CP sum; a troop whose general UID
                    // is not found shows no name and adds nothing.
                    General pGen = m_pUser.Search_Gen(m_pCorps.m_apTroop[i].m_lGenUID);
                    if (pGen == null)
                    {
                        m_sUI.sActive.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(false);
                        m_sUI.sActive.asTroop[i].txtGenName.text = string.Empty;
                    }
                    else
                    {
                        nSumCp += pGen.m_pTGen.shCP;
                        m_sUI.sActive.asTroop[i].txtGenName.transform.parent.gameObject.SetActive(true);
                        m_sUI.sActive.asTroop[i].txtGenName.text = pGen.m_pTGen.strName;
                    }

                    m_sUI.sActive.asTroop[i].imgArmyIcon.gameObject.SetActive(m_pCorps.m_apTroop[i].m_eArmyType != EArmyType.NONE);
                    // Icon index is 29 plus the army type's enum value, so a type with value 2
                    // loads icon 31; the sprite is set even when the icon is hidden for NONE.
                    m_sUI.sActive.asTroop[i].imgArmyIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 29 + (int)(m_pCorps.m_apTroop[i].m_eArmyType));
                    m_sUI.sActive.asTroop[i].imgArmyIcon.SetNativeSize();
                }
            }

            // Shows used CP against the formation's maximum; for example, generals with CP 4 and 6
            // under a max of 20 give "10 / 20".
            m_sUI.sActive.txtCPValue.text = new StringBuilder().AppendFormat("{0} / {1}", nSumCp, pTFm.Get_MaxCP()).ToString();

            m_sUI.sActive.objEditBtn.SetActive(true);
            // Button label follows the state: DEF gets the GarrisonR text, and every other state
            // gets the GarrisonS text.
            if (m_pCorps.m_eState == ECorpsState.DEF)
                m_sUI.sActive.txtStateBtnLabel.text = m_pStr.Get_InterMsg(EInterMsg.GarrisonR);
            else
                m_sUI.sActive.txtStateBtnLabel.text = m_pStr.Get_InterMsg(EInterMsg.GarrisonS);
        }

        // The top-level tutorial effect shows only during the tutorial and only once the corps has
        // a setting; the empty state uses its own effect on sNone.
        m_sUI.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto && m_pCorps.IS_CorpSetting());
    }

    /// <summary>
    /// Rebuilds one slot per idle corps and binds each to Select_Corps, then reselects m_pCorps so
    /// the highlight and detail panel match the new data.
    /// </summary>
    private void Set_CorpsList()
    {
        int i;
        // Slot count comes from the IDLE_CORPS_CNT_MAX setting, and m_apCorps must have at least that
        // many entries.
        int count = (int)m_pTool.m_alEtcValue[(int)EEtcValue.IDLE_CORPS_CNT_MAX];

        //===========================================================
        //Make Slot Prefabs
        m_pUtil.Load_Prefab_List(count, m_rtfList, m_rtfPrefab);
        Vector3 rtfSize = m_pUtil.Set_List_Size(m_pScroll, m_rtfList, m_rtfPrefab, count, 0, 9, false, true);

        //===========================================================
        //Set Slot Infomation
        Vector3 slotPos = new Vector3(0.0f, -(5.0f + (m_rtfPrefab.rect.height * 0.5f)), 0.0f);
        for (i = 0; i < count; i++)
        {
            // Relies on Load_Prefab_List having left at least count children under m_rtfList, in
            // slot order.
            RectTransform rtfObj = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfObj.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfObj.anchoredPosition = slotPos;
            rtfObj.localScale = Vector3.one;

            rtfObj.GetComponent<CorpsList_Item>().Set_Data(m_pUser.m_apCorps[i], Select_Corps);
            slotPos -= rtfSize;
        }

        Select_Corps(m_pCorps);
    }

    /// <summary>
    /// Takes object so it can serve as the item click callback; the argument must be a CorpsData or
    /// the cast throws.
    /// </summary>
    public void Select_Corps(object pCorps)
    {
        // Tutorial step id is 10 plus the corps position, so position 2 checks step 12; a blocked
        // check leaves the selection and panel unchanged.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 10 + ((CorpsData)pCorps).m_nPos, true))
            return;

        m_pSnd.PlayEffSound(ESoundDefine.EffButtonOk);
        m_pCorps = (CorpsData)pCorps;
        // Highlight is by reference, so only the item holding this exact CorpsData instance is
        // marked.
        for (int i = m_rtfList.childCount - 1; i > -1; i--)
        {
            CorpsList_Item pItem = m_rtfList.GetChild(i).GetComponent<CorpsList_Item>();
            pItem.View_SelectMake((object)pItem.m_pCorps == (object)m_pCorps);
        }

        Set_TroopUI();
    }

    public void OnFormationDownEvent()
    {
        // Anchor for the info line is the name's left and top edges in world space, from its
        // position plus rect offset and height.
        float xx = m_sUI.sActive.txtFormationName.rectTransform.position.x + m_sUI.sActive.txtFormationName.rectTransform.rect.x;
        float yy = m_sUI.sActive.txtFormationName.rectTransform.position.y + m_sUI.sActive.txtFormationName.rectTransform.rect.y + m_sUI.sActive.txtFormationName.rectTransform.rect.height;
        if (m_pCorps.IS_CorpSetting())
        {
            m_pMsg.Set_OneLineInfo(m_pCorps.m_pTFm.GetInfo(), new Vector3(xx, yy, 0f));
        }
    }

    public void Select_Troop(int nPos)
    {
    }

    public void Cancel_CorpsBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 2, true))
            return;

        m_pSnd.PlayEffSound(ESoundDefine.EffButtonOk);

        // Only IDLE corps are sent to Cancel; DEF and other states show a center message and stop.
        if (m_pCorps.m_eState != ECorpsState.IDLE)
        {
            if (m_pCorps.m_eState == ECorpsState.DEF)
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterMsg.GS_303));
            else
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterMsg.GS_325));
            return;
        }

        // The list is rebuilt only when the server reply code is OK; any other code leaves the
        // screen as it was.
        m_pCorps.Cancel((nCode) =>
        {
            if (nCode == (int)ECommon_ErrorCode.OK)
                Set_CorpsList();
        });
    }

    public void Edit_CorpsBtn()
    {
        // Depends on enum order: any state declared after READY blocks editing, and this check
        // runs before the tutorial gate.
        if (m_pCorps.m_eState > ECorpsState.READY)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(ECenterMsg.GS_325));
            return;
        }
        
        //===========================================================
        //Move : To Troop Setting Inter
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 3, true))
            return;

        // The setting screen gets a new CorpsData for the same position, passed through CopyTo,
        // rather than m_pCorps itself.
        CorpsData pCorps = new CorpsData(m_pCorps.m_nPos);
        pCorps.CopyTo(m_pCorps);
        // State_Change must run first so that m_tfNowInter is the new screen when Set_Data is
        // called on it.
        m_pInter.State_Change(EInterState.Inter_Troop_Setting, false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Troop_Setting>().Set_Data(pCorps);
    }

    public void State_ChangeBtn()
    {
        // A corps with a setting goes to DefSet on the server; one without goes to formation
        // selection, gated by tutorial steps 6 and 4 respectively.
        if (m_pCorps.IS_CorpSetting())
        {
            if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 6, true))
                return;

            m_pCorps.DefSet((nCode) =>
            {
                if (nCode == (int)ECommon_ErrorCode.OK)
                {
                    Set_CorpsList();
                }
            });
        }
        else
        {
            if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.CORPS_SET, 4, true))
                return;

            //===========================================================
            //Move : To Formation Setting Inter
            CorpsData pCorps = new CorpsData(m_pCorps.m_nPos);
            pCorps.CopyTo(m_pCorps);
            m_pInter.State_Change(EInterState.Inter_Select_Formation, false);
            m_pInter.m_tfNowInter.GetComponent<Inter_Select_Formation>().Set_Data(pCorps);
        }
    }

    public void Buy_AddCorpsCP()
    {
        // Both the purchase and the help popup are ignored while the tutorial runs.
        if (m_pUser.m_pTuto.m_bISTuto)
            return;
        m_pUser.BuyItem(214);
    }

    public void View_CorpsCPInfo()
    {
        if (m_pUser.m_pTuto.m_bISTuto)
            return;
        object[] aobjMsg = { EHelpInfo.WAR_CP_INFO };
        m_pMsg.Set_Msg(EMsgPopup.Msg_Help, 0, aobjMsg, null);
    }
}

/*
 * Shows one guild war entry: a title colored by war type, an attacker panel, a defender panel and
 * a countdown gauge. Set_GuildWarData stores the war and its end callback, then builds the fixed
 * UI once; from then on Update refreshes the timer every frame. What each side reveals
 * (coordinates, troops, end time) depends on a scout level. That level is 100 when the shown user
 * shares the viewer's guild tag, and otherwise comes from the war's scout-level fields. When the
 * remaining time reaches zero, the item either passes its war index to the callback or resets the
 * interface.
 */
using UnityEngine;

public class Guild_War_List_Item : Mgr
{
    /// <summary>
    /// Troop slot background sprites; only index 0 is read, and a gray material marks empty slots.
    /// </summary>
    [SerializeField] private Sprite[] m_aspTroopBg = null;

    [SerializeField] private SUI m_sUI;
    private Guild_WarData m_pWarInfo;

    /// <summary>
    /// Invoked with the war's m_nIdx once its time runs out while the guild war interface state is
    /// active.
    /// </summary>
    private OneParamDelegate m_EndCB;

    /// <summary>
    /// Update does nothing until this is called, because m_pWarInfo stays null before then.
    /// </summary>
    public void Set_GuildWarData(Guild_WarData pWarInfo, OneParamDelegate pCB)
    {
        m_EndCB = pCB;
        m_pWarInfo = pWarInfo;

        Set_UI();
    }

    private void Update()
    {
        if (m_pWarInfo != null)
            Set_TimeUI();
    }

    private void Set_UI()
    {
        // War type 0 gives a blue title; any other value gives red.
        int nType = m_pWarInfo.Get_WarType();
        m_sUI.pTitle.Set_Title(m_pWarInfo.Get_Title());
        m_sUI.pTitle.Set_TextColor((nType == 0) ? Color.blue : Color.red);

        GuildWar_UserData pUser;
        // Slot 0 shows the first attacker entry and slot 1 the first defender entry, so both lists
        // need at least one item or the indexing throws.
        for (int i = 0; i < 2; i++)
        {
            pUser = (i == 0) ? m_pWarInfo.m_listAtkID[0].m_pData : m_pWarInfo.m_listDefID[0].m_pData;

            // The UID's world object type picks the panel: a user panel with profile and troops,
            // or the building panel for EXP and every other type.
            switch (m_pMgr.Get_IDToType(pUser.m_lUID))
            {
                case EWorldObj_Type.USER:
                    // 100 means everything is visible. It is kept when the viewer is in a guild
                    // (index above zero) and the shown user carries the same guild tag.
                    int scoutLv = 100;
                    bool bLeader = (m_pUser.m_pGuild.m_nIdx > 0 && (pUser.m_strTag.Equals(m_pUser.m_pGuild.m_strTag)));
                    if (!bLeader)
                        scoutLv = (i == 0) ? m_pWarInfo.byGuildDefScoutLV : m_pWarInfo.byGuildAtkScoutLV;

                    m_sUI.asUser[i].sBuild.objActive.SetActive(false);
                    m_sUI.asUser[i].sUser.objActive.SetActive(true);

                    m_pRes.Set_ProFileImg(pUser.m_lProfileImg, false, m_sUI.asUser[i].sUser.imgProfile);
                    m_sUI.asUser[i].sUser.txtName.text = pUser.m_strName;
                    if (pUser.m_strGuildName.Length > 0)
                        m_sUI.asUser[i].sUser.txtGuildName.text = string.Format("[{0}]", pUser.m_strGuildName);
                    else
                        m_sUI.asUser[i].sUser.txtGuildName.text = string.Empty;
                    m_sUI.asUser[i].sUser.txtPosLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(196));
                    m_sUI.asUser[i].sUser.pPos.color = Color.blue;
                    // Below the sense threshold the coordinates are masked with question marks.
                    if (scoutLv < SGame.LV_GUILDWAR_SENCE)
                        m_sUI.asUser[i].sUser.pPos.text = "[???:???]";
                    else
                        m_sUI.asUser[i].sUser.pPos.text = string.Format("[{0}:{1}]", pUser.m_nPosX, pUser.m_nPosY);

                    // Below the tunnel threshold the troop icons stay hidden and a message text
                    // takes the row's place.
                    if (scoutLv < SGame.LV_GUILDWAR_TUNNEL)
                    {
                        m_sUI.asUser[i].sUser.aObjTroopActive[0].SetActive(true);
                        m_sUI.asUser[i].sUser.aObjTroopActive[1].SetActive(false);

                        m_sUI.asUser[i].sUser.aObjTroopActive[0].GetComponent<UnityEngine.UI.Text>().text = m_pStr.Get_CenterMsg(72);
                    }
                    else
                    {
                        m_sUI.asUser[i].sUser.aObjTroopActive[0].SetActive(false);
                        m_sUI.asUser[i].sUser.aObjTroopActive[1].SetActive(true);

                        // tmp counts the slots that end up with an army icon. tmp2 steps through
                        // m_aeArmyType only for slots whose attack type is not NONE, so army
                        // entries are read packed. For example, attack types NONE, X, Y read army
                        // entries 0 and 1 for slots 1 and 2.
                        int tmp = 0;
                        int tmp2 = 0;
                        for (int j = 0; j < SDEF.TROOP_ARMY_MAX; j++)
                        {
                            // Child j of the troop row is one slot, and that slot's first child is
                            // its army icon.
                            Transform tmpChild = m_sUI.asUser[i].sUser.aObjTroopActive[1].transform.GetChild(j);
                            UnityEngine.UI.Image imgBG = tmpChild.GetComponent<UnityEngine.UI.Image>();
                            UnityEngine.UI.Image imgArmy = tmpChild.GetChild(0).GetComponent<UnityEngine.UI.Image>();
                            if (pUser.m_tFm.aeAtkType[j] == EAtkType.NONE)
                            {
                                imgBG.sprite = m_aspTroopBg[0];
                                imgBG.material = m_pRes.m_matGray;
                                imgArmy.gameObject.SetActive(false);
                            }
                            else
                            {
                                imgBG.sprite = m_aspTroopBg[0];
                                imgBG.material = null;

                                if (pUser.m_aeArmyType[tmp2] != EArmyType.NONE)
                                {
                                    imgArmy.gameObject.SetActive(true);
                                    // The icon index is a fixed offset plus the army type's
                                    // integer value.
                                    imgArmy.sprite = m_pRes.Get_Icon(EIcon.NORMAL, (03 + 26) + (int)pUser.m_aeArmyType[tmp2]);
                                    tmp++;
                                }
                                else
                                    imgArmy.gameObject.SetActive(false);

                                tmp2++;
                            }
                        }

                        // If no slot received an army icon, the row switches back to the text
                        // label with a combined message.
                        if (tmp == 0)
                        {
                            m_sUI.asUser[i].sUser.aObjTroopActive[0].SetActive(true);
                            m_sUI.asUser[i].sUser.aObjTroopActive[1].SetActive(false);

                            m_sUI.asUser[i].sUser.aObjTroopActive[0].GetComponent<UnityEngine.UI.Text>().text = string.Format("{0} {1}", m_pStr.Get_InterMsg(230), m_pStr.Get_CenterMsg(42));
                        }
                    }
                    break;

                case EWorldObj_Type.EXP:
                    m_sUI.asUser[i].sBuild.objActive.SetActive(true);
                    m_sUI.asUser[i].sUser.objActive.SetActive(false);

                    // EXP buildings take their name from the build table at the EXP-minus-GATE
                    // offset; other buildings are indexed by m_nBuildLV.
                    m_sUI.asUser[i].sBuild.txtName.text = m_pTool.m_apBuild[GUILD_BUILD.EXP - GUILD_BUILD.GATE].strName;
                    m_sUI.asUser[i].sBuild.txtPosLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(202));
                    m_sUI.asUser[i].sBuild.pPos.color = Color.blue;
                    m_sUI.asUser[i].sBuild.pPos.text = string.Format("[{0}:{1}]", pUser.m_nPosX, pUser.m_nPosY);
                    break;

                default:
                    m_sUI.asUser[i].sBuild.objActive.SetActive(true);
                    m_sUI.asUser[i].sUser.objActive.SetActive(false);

                    m_sUI.asUser[i].sBuild.txtName.text = m_pTool.m_apBuild[pUser.m_nBuildLV].strName;
                    m_sUI.asUser[i].sBuild.txtPosLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(202));
                    m_sUI.asUser[i].sBuild.pPos.color = Color.blue;
                    m_sUI.asUser[i].sBuild.pPos.text = string.Format("[{0}:{1}]", pUser.m_nPosX, pUser.m_nPosY);
                    break;
            }
        }

        // The gauge starts at zero, and Set_TimeUI sets its maximum on every refresh.
        m_sUI.sTime.txtLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(197));
        m_sUI.sTime.sliGage.minValue = 0f;
        Set_TimeUI();
    }

    /// <summary>
    /// Reads the remaining time from the first attacker's end time and updates the label and the
    /// slider.
    /// </summary>
    private void Set_TimeUI()
    {
        // Without an attacker entry there is no time source, so nothing is updated.
        if (m_pWarInfo.m_listAtkID.Count <= 0)
            return;

        long lTime = m_pWarInfo.m_listAtkID[0].m_pData.m_pETime.Get_Time();

        // At zero or below, End_Time runs the end callback while the guild war state is active; in
        // any other state the interface is reset.
        if (lTime <= 0)
        {
            if (m_pInter.m_eState == EInterState.Inter_Guild_War)
                End_Time();
            else
                m_pInter.Reset_UI();
        }

        GuildWar_UserData pUser = m_pWarInfo.m_listAtkID[0].m_pData;

        // The end time follows the same guild-tag rule as the panels, but only the first attacker
        // is checked.
        int scoutLv = 100;
        bool bLeader = (m_pUser.m_pGuild.m_nIdx > 0 && (pUser.m_strTag.Equals(m_pUser.m_pGuild.m_strTag)));
        if (!bLeader)
            scoutLv = m_pWarInfo.byGuildDefScoutLV;

        // When the time is hidden, the slider is pinned full (1 of 1) and only the label shows.
        if (scoutLv < SGame.LV_GUILDWAR_ENDTIME)
        {
            m_sUI.sTime.txtTime.text = string.Format("???{0}", m_pStr.Get_InterMsg(198));
            m_sUI.sTime.sliGage.maxValue = 1;
            m_sUI.sTime.sliGage.value = 1;
        }
        else
        {
            m_sUI.sTime.txtTime.text = m_pStr.Get_Time(0, lTime);
            // The maximum is the total span (end minus start) and the value is the elapsed part.
            // Example: start 1000, end 4600 and 600 left give a max of 3600 and a value of 3000.
            m_sUI.sTime.sliGage.maxValue = m_pWarInfo.m_listAtkID[0].m_pData.m_pETime.m_nTime - m_pWarInfo.m_listAtkID[0].m_pData.m_pSTime.m_nTime;
            m_sUI.sTime.sliGage.value = m_sUI.sTime.sliGage.maxValue - lTime;
        }
    }

    /// <summary>
    /// The state change runs first, and the detail component is then looked up on m_tfNowInter and
    /// initialized with this war.
    /// </summary>
    public void View_DetailInfoBtn()
    {
        m_pInter.State_Change(EInterState.Inter_Guild_War_DetatilInfo, false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Guild_War_DetatilInfo>().Init(m_pWarInfo);
    }

    /// <summary>
    /// Passes the war index to the callback from Set_GuildWarData; invoking a null delegate throws.
    /// </summary>
    public void End_Time()
    {
        m_EndCB(m_pWarInfo.m_nIdx);
    }

    /// <summary>
    /// Inspector-filled references: the title, one panel per side (attacker, then defender) and the
    /// time row.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public UITItle pTitle;
        public SInfoUI[] asUser;
        public STimeUI sTime;
    }

    /// <summary>
    /// Each side holds both a user panel and a building panel, and Set_UI activates exactly one of
    /// them.
    /// </summary>
    [System.Serializable]
    private struct SInfoUI
    {
        public SUserUI sUser;
        public SBuildUI sBuild;
    }

    [System.Serializable]
    private struct SUserUI
    {
        public GameObject objActive;

        public UnityEngine.UI.Image imgProfile;
        public UnityEngine.UI.Text txtName;
        public UnityEngine.UI.Text txtGuildName;
        public UnityEngine.UI.Text txtPosLabel;
        public CustomText pPos;
        public GameObject[] aObjTroopActive;
    }

    [System.Serializable]
    private struct SBuildUI
    {
        public GameObject objActive;

        public UnityEngine.UI.Text txtName;
        public UnityEngine.UI.Text txtPosLabel;
        public CustomText pPos;
    }

    [System.Serializable]
    private struct STimeUI
    {
        public UnityEngine.UI.Text txtLabel;
        public UnityEngine.UI.Slider sliGage;
        public UnityEngine.UI.Text txtTime;
    }
}

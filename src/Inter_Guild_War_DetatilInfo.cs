/*
 * Shows a detail panel for one guild war entry held in a Guild_WarData: attacker and defender
 * summaries, a scrolling user list per side, a countdown gauge and one action button. Init or
 * BackCall stores or reuses the data and runs Set_UI. Set_UI first works out which side the local
 * user is on (m_eRallyPos), and the lists and button then read that side. Update redraws the gauge
 * every frame; when time runs out it asks the data to reset, with one request pending at a time
 * and a delay before retrying. Taps on list items (Join_War) and on the button (Cancel) lead to
 * join, cancel, return or kick actions, each confirmed by popup and followed by a redraw or by
 * closing the panel.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one Guild_WarData at a time; Init must run before the first Update, because Set_TimeUI
/// reads m_pData without checking it.
/// </summary>
public class Inter_Guild_War_DetatilInfo : Mgr, IInterEvent
{
    /// <summary>
    /// One side's summary block: title, captain name, corps count, and objects shown or hidden by
    /// war type.
    /// </summary>
    [Serializable]
    private struct SDetailInfoUI
    {
        public Image imgTitleBG;

        public Text txtTitle;

        public Text txtCaptainLabel;

        public Text txtCaptainValue;

        public Text txtCorpsCountLabel;

        public Text txtCorpsCountValue;

        /// <summary>
        /// Set_UI loops over one side's array while indexing the other side's, so both arrays need
        /// the same length.
        /// </summary>
        public GameObject[] objTeamExpression;
    }

    /// <summary>
    /// Countdown block: the slider fills as the first attacker's time runs out.
    /// </summary>
    [Serializable]
    private struct SInfoUI
    {
        public UITItle pTitle;

        public Text txtLabel;

        public Slider sliGage;

        public Text txtTime;
    }

    /// <summary>
    /// Root group of scene references, assigned in the inspector.
    /// </summary>
    [Serializable]
    private struct SUI
    {
        public UITItle pTitle;

        public UITItle pWarType;

        public SInfoUI sInfo;

        public SUserListUI sAtkList;

        public SUserListUI sDefList;

        public SDetailInfoUI sAtkDetailInfo;

        public SDetailInfoUI sDefDetailInfo;

        /// <summary>
        /// Template that Load_List copies into each list until it has enough slots.
        /// </summary>
        public RectTransform rtfPrefab;

        public GameObject objBtnActive;

        public Text txtBtn;
    }

    [Serializable]
    private struct SUserListUI
    {
        public ScrollRect pScroll;

        public RectTransform rtfList;
    }

    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// Entry being shown; every Set_* method and action reads it.
    /// </summary>
    private Guild_WarData m_pData;

    /// <summary>
    /// Side the local user is on, derived from m_eMyState in Set_UI and NONE for any other state;
    /// it drives the title colour, the gauge branch, list slot counts, the button and what an empty
    /// slot does.
    /// </summary>
    private EAtkPos m_eRallyPos;

    /// <summary>
    /// True while a Reset_Data request started by Set_TimeUI is pending, so no second request is
    /// sent.
    /// </summary>
    private bool bReset;

    /// <summary>
    /// Seconds left before Set_TimeUI may send another reset, counted down with Time.deltaTime.
    /// </summary>
    private float fGapTime;

    public void Set_Active()
    {
    }

    /// <summary>
    /// Redraws from the stored data before showing the panel again, since the entry may have
    /// changed while hidden.
    /// </summary>
    public void BackCall()
    {
        Set_UI();
        base.gameObject.SetActive(true);
    }

    public void UI_Reset()
    {
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }

    /// <summary>
    /// Matches entries by m_nIdx only.
    /// </summary>
    public bool IS_Data(int nIdx)
    {
        return m_pData.m_nIdx == nIdx;
    }

    public Guild_WarData Get_Data()
    {
        return m_pData;
    }

    public void Init(Guild_WarData pData)
    {
        m_pData = pData;
        Set_UI();
        base.gameObject.SetActive(true);
    }

    /// <summary>
    /// Per-frame refresh so the gauge and remaining-time text follow the clock.
    /// </summary>
    private void Update()
    {
        Set_TimeUI();
    }

    /// <summary>
    /// Fills every label, then the lists and button; m_eRallyPos is reset and derived first because
    /// Set_AtkUserList, Set_DefUserList and Set_BtnUI all read it.
    /// </summary>
    public void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(222));
        m_sUI.pWarType.Set_Title(m_pData.Get_Title());
        m_sUI.sInfo.txtLabel.text = string.Format("[{0}]", m_pStr.Get_InterMsg(197));
        m_sUI.sInfo.sliGage.minValue = 0f;
        m_eRallyPos = EAtkPos.NONE;
        switch (m_pData.m_eMyState)
        {
            case EWarData_MyState.DEF:
            case EWarData_MyState.RALLY_DEF:
            case EWarData_MyState.EVENT_MONSTER_DEF:
                m_eRallyPos = EAtkPos.DEF;
                break;
            case EWarData_MyState.ATK:
            case EWarData_MyState.RALLY_ATK:
            case EWarData_MyState.EVENT_MONSTER_ATK:
            case EWarData_MyState.HISTORIC_SITE_RALLY_ATK:
                m_eRallyPos = EAtkPos.ATK;
                break;
        }
        // Only DEF gives blue; ATK and NONE both give red.
        m_sUI.pWarType.Set_BgColor((m_eRallyPos == EAtkPos.DEF) ? Color.blue : Color.red);
        // War type 0 shows the defender's expression objects, type 1 the attacker's; any other
        // type leaves them as they were.
        switch (m_pData.Get_WarType())
        {
            case 0:
                for (int j = 0; j < m_sUI.sAtkDetailInfo.objTeamExpression.Length; j++)
                {
                    m_sUI.sDefDetailInfo.objTeamExpression[j].SetActive(value: true);
                    m_sUI.sAtkDetailInfo.objTeamExpression[j].SetActive(value: false);
                    m_sUI.sDefDetailInfo.imgTitleBG.color = new Color(0f, 100f, 255f);
                }
                break;
            case 1:
                for (int i = 0; i < m_sUI.sDefDetailInfo.objTeamExpression.Length; i++)
                {
                    m_sUI.sDefDetailInfo.objTeamExpression[i].SetActive(value: false);
                    m_sUI.sAtkDetailInfo.objTeamExpression[i].SetActive(value: true);
                    m_sUI.sAtkDetailInfo.imgTitleBG.color = Color.red;
                }
                break;
        }
        m_sUI.sAtkDetailInfo.txtTitle.text = m_pStr.Get_InterMsg(231);
        m_sUI.sAtkDetailInfo.txtCaptainLabel.text = m_pStr.Get_InterMsg(762);
        m_sUI.sAtkDetailInfo.txtCorpsCountLabel.text = m_pStr.Get_InterMsg(65);
        m_sUI.sDefDetailInfo.txtTitle.text = m_pStr.Get_InterMsg(230);
        m_sUI.sDefDetailInfo.txtCaptainLabel.text = m_pStr.Get_InterMsg(762);
        m_sUI.sDefDetailInfo.txtCorpsCountLabel.text = m_pStr.Get_InterMsg(65);
        // War type 1 shows "count/max", e.g. 3 attackers of 5 gives "3/5"; other types give just
        // "3".
        int count = m_pData.m_listAtkID.Count;
        if (m_pData.Get_WarType() == 1)
        {
            m_sUI.sAtkDetailInfo.txtCorpsCountValue.text = $"{count}/{m_pData.m_nAtkMaxCnt}";
        }
        else
        {
            m_sUI.sAtkDetailInfo.txtCorpsCountValue.text = (count).ToString();
        }
        // The first attacker entry is taken as captain; an empty list shows message 136 instead.
        if (m_pData.m_listAtkID.Count > 0)
        {
            m_sUI.sAtkDetailInfo.txtCaptainValue.text = (m_pData.m_listAtkID[0].m_pData.m_strName).ToString();
        }
        else
        {
            m_sUI.sAtkDetailInfo.txtCaptainValue.text = m_pStr.Get_InterMsg(136);
        }
        // When the first defender's UID maps to a non-zero world object type it is left out of the
        // count, e.g. 4 entries show as 3.
        int nDefCnt = m_pData.m_listDefID.Count;
        if (m_pData.m_listDefID.Count > 0 && m_pData.m_listDefID[0] != null && m_pMgr.Get_IDToType(m_pData.m_listDefID[0].m_lUID) != 0)
        {
            nDefCnt--;
        }
        if (m_pData.Get_WarType() == 0)
        {
            m_sUI.sDefDetailInfo.txtCorpsCountValue.text = $"{nDefCnt}/{m_pData.m_nDefMaxCnt}";
        }
        else
        {
            m_sUI.sDefDetailInfo.txtCorpsCountValue.text = nDefCnt.ToString();
        }
        // An empty captain name also falls back to message 136.
        if (m_pData.m_listDefID.Count > 0)
        {
            if (m_pData.m_listDefID[0].m_pData.m_strName.Length > 0)
            {
                m_sUI.sDefDetailInfo.txtCaptainValue.text = (m_pData.m_listDefID[0].m_pData.m_strName).ToString();
            }
            else
            {
                m_sUI.sDefDetailInfo.txtCaptainValue.text = m_pStr.Get_InterMsg(136);
            }
        }
        else
        {
            m_sUI.sDefDetailInfo.txtCaptainValue.text = m_pStr.Get_InterMsg(136);
        }
        Set_AtkUserList();
        Set_DefUserList();
        Set_BtnUI();
    }

    /// <summary>
    /// Needs at least one attacker, whose end time gives the remaining seconds. Gauge max is end
    /// minus start and value is max minus remaining, e.g. start 100, end 400, 60 left gives max 300
    /// and value 240.
    /// </summary>
    private void Set_TimeUI()
    {
        if (m_pData.m_listAtkID.Count < 1)
        {
            return;
        }
        long lRemain = m_pData.m_listAtkID[0].m_pData.m_pETime.Get_Time(true);
        if (m_eRallyPos == EAtkPos.ATK)
        {
            // In war type 0 a scout level below 14 hides the time: full gauge and "???". Attackers
            // check the attack scout level, everyone else the defence scout level.
            if (m_pData.Get_WarType() == 0 && m_pData.byGuildAtkScoutLV < 14)
            {
                m_sUI.sInfo.sliGage.maxValue = 1f;
                m_sUI.sInfo.sliGage.value = 1f;
                m_sUI.sInfo.txtTime.text = $"???{m_pStr.Get_InterMsg(198)}";
            }
            else
            {
                m_sUI.sInfo.sliGage.maxValue = m_pData.m_listAtkID[0].m_pData.m_pETime.m_nTime - m_pData.m_listAtkID[0].m_pData.m_pSTime.m_nTime;
                m_sUI.sInfo.sliGage.value = m_sUI.sInfo.sliGage.maxValue - (float)lRemain;
                m_sUI.sInfo.txtTime.text = $"{m_pStr.Get_Time(0, lRemain)}{m_pStr.Get_InterMsg(198)}";
            }
        }
        else if (m_pData.Get_WarType() == 0 && m_pData.byGuildDefScoutLV < 14)
        {
            m_sUI.sInfo.sliGage.maxValue = 1f;
            m_sUI.sInfo.sliGage.value = 1f;
            m_sUI.sInfo.txtTime.text = $"???{m_pStr.Get_InterMsg(198)}";
        }
        else
        {
            m_sUI.sInfo.sliGage.maxValue = m_pData.m_listAtkID[0].m_pData.m_pETime.m_nTime - m_pData.m_listAtkID[0].m_pData.m_pSTime.m_nTime;
            m_sUI.sInfo.sliGage.value = m_sUI.sInfo.sliGage.maxValue - (float)lRemain;
            m_sUI.sInfo.txtTime.text = $"{m_pStr.Get_Time(0, lRemain)}{m_pStr.Get_InterMsg(198)}";
        }
        // During the cooldown the gauge is still drawn above, but no new reset is sent.
        if (fGapTime > 0f)
        {
            fGapTime -= Time.deltaTime;
            return;
        }
        // Time is up: ask for fresh data once, unless a request is already pending.
        if (lRemain <= 0)
        {
            if (bReset)
            {
                return;
            }
            // Rally state before the request, so the callback can tell whether it changed.
            ERallyState ver_State = m_pData.m_eRallyState;
            m_pData.Reset_Data(-1, delegate (int nCode)
            {
                bReset = false;
                // A failed request (non-zero code), or one that left the state unchanged with the
                // end time still past, waits TNet.RECALL_DELAY_TIME before retrying; otherwise the
                // panel is rebuilt.
                if (nCode != 0 || (m_pData.m_eRallyState == ver_State && m_pData.m_listAtkID[0].m_pData.m_pETime.Get_Time(true) < 0))
                {
                    fGapTime = TNet.RECALL_DELAY_TIME;
                }
                else
                {
                    Set_UI();
                }
            });
            // Marks the request pending until the callback clears it.
            bReset = true;
        }
    }

    /// <summary>
    /// Makes sure rtfList has nMax children; the Set_*UserList loops call GetChild(i) for each slot
    /// and rely on this.
    /// </summary>
    private void Load_List(RectTransform rtfList, int nMax)
    {
        m_pUtil.Load_Prefab_List(nMax, rtfList, m_sUI.rtfPrefab);
    }

    /// <summary>
    /// The button is only for attackers while the rally state is at or before ATK_MOVE in enum
    /// order. In IDLE it always shows: message 422 if not joined, 423 for the first attacker, 388
    /// for other members. Later it shows only to members, with 423.
    /// </summary>
    private void Set_BtnUI()
    {
        if (m_eRallyPos == EAtkPos.ATK && m_pData.m_eRallyState <= ERallyState.ATK_MOVE)
        {
            bool bJoined = false;
            // Scans backward for the local user's UID among the attackers.
            for (int i = m_pData.m_listAtkID.Count - 1; i > -1; i--)
            {
                if (m_pData.m_listAtkID[i].m_lUID == m_pUser.m_lUID)
                {
                    bJoined = true;
                    break;
                }
            }
            if (m_pData.m_eRallyState == ERallyState.IDLE)
            {
                m_sUI.objBtnActive.SetActive(value: true);
                if (!bJoined)
                {
                    m_sUI.txtBtn.text = m_pStr.Get_InterMsg(422);
                }
                else if (m_pData.m_listAtkID[0].m_lUID == m_pUser.m_lUID)
                {
                    m_sUI.txtBtn.text = m_pStr.Get_InterMsg(423);
                }
                else
                {
                    m_sUI.txtBtn.text = m_pStr.Get_InterMsg(388);
                }
            }
            else
            {
                m_sUI.objBtnActive.SetActive(bJoined);
                m_sUI.txtBtn.text = m_pStr.Get_InterMsg(423);
            }
        }
        else
        {
            m_sUI.objBtnActive.SetActive(value: false);
        }
    }

    /// <summary>
    /// Starts from the attack maximum. A non-leader attacker viewing an IDLE rally in war type 0
    /// with a defence scout level below 24 sees one slot only. Other non-leader attackers in IDLE
    /// keep the full maximum, so empty join slots show. Every other viewer sees only filled slots.
    /// This reads the first attacker, so the list must be non-empty.
    /// </summary>
    private void Set_AtkUserList()
    {
        int nSlotCnt = m_pData.m_nAtkMaxCnt;
        int count = m_pData.m_listAtkID.Count;
        int nInt = 100;
        if (m_eRallyPos == EAtkPos.ATK && m_pData.m_listAtkID[0].m_lUID != m_pUser.m_lUID && (m_eRallyPos != EAtkPos.ATK || m_pData.m_eRallyState == ERallyState.IDLE))
        {
            if (m_pData.Get_WarType() == 0)
            {
                nInt = m_pData.byGuildDefScoutLV;
                if (m_pData.byGuildDefScoutLV < 24)
                {
                    nSlotCnt = (count = 1);
                }
            }
        }
        else
        {
            nSlotCnt = count;
        }
        // In war type 0 the defence scout level is passed to every filled slot; otherwise 100.
        if (m_pData.Get_WarType() == 0)
        {
            nInt = m_pData.byGuildDefScoutLV;
        }
        Load_List(m_sUI.sAtkList.rtfList, nSlotCnt);
        RectTransform rtfScroll = m_sUI.sAtkList.pScroll.GetComponent<RectTransform>();
        GridLayoutGroup pGrid = m_sUI.sAtkList.rtfList.GetComponent<GridLayoutGroup>();
        // Scales the list so one cell plus 4 units fills the view height, e.g. height 150 with
        // cell 100 gives 1.5. The width covers every slot but at least fills the view, e.g. cell
        // 100, spacing 10 and 3 slots give 330, raised to 400 for a 600-wide view at scale 1.5.
        float fScale = rtfScroll.rect.height / (pGrid.cellSize.y + 4f);
        float x = (pGrid.cellSize.x + pGrid.spacing.x) * (float)nSlotCnt;
        if (x < rtfScroll.rect.width / fScale)
        {
            x = rtfScroll.rect.width / fScale;
        }
        m_sUI.sAtkList.rtfList.sizeDelta = new Vector2(x, rtfScroll.rect.height);
        m_sUI.sAtkList.rtfList.localScale = new Vector2(fScale, fScale);
        m_sUI.sAtkList.rtfList.anchoredPosition = Vector2.zero;
        // Slots past count get a null user and value 100, which Join_War treats as empty join
        // slots.
        for (int i = 0; i < nSlotCnt; i++)
        {
            RectTransform rtfItem = m_sUI.sAtkList.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.localScale = Vector3.one;
            bool bMaster = i == 0;
            // Every item gets kick rights when the local user leads the attack.
            bool bKick = m_pData.m_listAtkID[0].m_lUID == m_pUser.m_lUID;
            if (i < count)
            {
                rtfItem.GetComponent<Guild_War_User_List_Item>().Set_User(EAtkPos.ATK, m_pData.m_listAtkID[i].m_pData, nInt, bMaster, bKick, Join_War);
            }
            else
            {
                rtfItem.GetComponent<Guild_War_User_List_Item>().Set_User(EAtkPos.ATK, null, 100, bMaster, bKick, Join_War);
            }
        }
    }

    /// <summary>
    /// The slot count is at least both the maximum and the filled count. It shrinks to the filled
    /// count for attackers, for the first defender themself and for users whose guild tag differs
    /// from the first defender's, so only that defender's guildmates see empty join slots.
    /// </summary>
    private void Set_DefUserList()
    {
        int nSlotCnt = m_pData.m_nDefMaxCnt;
        int count = m_pData.m_listDefID.Count;
        int nInt = 100;
        if (nSlotCnt < count)
        {
            nSlotCnt = count;
        }
        if (m_eRallyPos == EAtkPos.ATK || m_pData.m_listDefID[0].m_lUID == m_pUser.m_lUID || m_pData.m_listDefID[0].m_pData.m_strTag != m_pUser.m_pGuild.m_strTag)
        {
            nSlotCnt = count;
        }
        // For war types other than 0, filled slots get the attack scout level; type 0 uses 100.
        if (m_pData.Get_WarType() != 0)
        {
            nInt = m_pData.byGuildAtkScoutLV;
        }
        Load_List(m_sUI.sDefList.rtfList, nSlotCnt);
        RectTransform rtfScroll = m_sUI.sDefList.pScroll.GetComponent<RectTransform>();
        GridLayoutGroup pGrid = m_sUI.sDefList.rtfList.GetComponent<GridLayoutGroup>();
        float fScale = rtfScroll.rect.height / (pGrid.cellSize.y + 4f);
        float x = (pGrid.cellSize.x + pGrid.spacing.x) * (float)nSlotCnt;
        if (x < rtfScroll.rect.width / fScale)
        {
            x = rtfScroll.rect.width / fScale;
        }
        m_sUI.sDefList.rtfList.sizeDelta = new Vector2(x, rtfScroll.rect.height);
        m_sUI.sDefList.rtfList.localScale = new Vector2(fScale, fScale);
        m_sUI.sDefList.rtfList.anchoredPosition = Vector2.zero;
        for (int i = 0; i < nSlotCnt; i++)
        {
            RectTransform rtfItem = m_sUI.sDefList.rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfItem.localScale = Vector3.one;
            bool bMaster = i == 0;
            bool bKick = m_pData.m_listAtkID[0].m_lUID == m_pUser.m_lUID;
            if (i < count)
            {
                rtfItem.GetComponent<Guild_War_User_List_Item>().Set_User(EAtkPos.DEF, m_pData.m_listDefID[i].m_pData, nInt, bMaster, bKick, Join_War);
            }
            else
            {
                rtfItem.GetComponent<Guild_War_User_List_Item>().Set_User(EAtkPos.DEF, null, 100, bMaster, bKick, Join_War);
            }
            // Each slot used is switched on explicitly.
            rtfItem.gameObject.SetActive(value: true);
        }
    }

    /// <summary>
    /// Callback given to every list item. An empty slot starts an attack join, or a defence join
    /// for DEF and NONE. A filled slot acts only for attackers: on one's own entry, in IDLE the
    /// leader cancels and a member returns, and in ATK_MOVE it becomes an item cancel. On someone
    /// else's entry, the leader may kick a guildmate in IDLE if the item allows kicking.
    /// </summary>
    public void Join_War(object objItem)
    {
        Guild_War_User_List_Item guild_War_User_List_Item = (Guild_War_User_List_Item)objItem;
        if (guild_War_User_List_Item.m_pWarUser == null)
        {
            if (m_eRallyPos == EAtkPos.ATK)
            {
                Join();
            }
            else if (m_eRallyPos == EAtkPos.DEF || m_eRallyPos == EAtkPos.NONE)
            {
                JoinDef();
            }
        }
        else
        {
            if (m_eRallyPos != EAtkPos.ATK)
            {
                return;
            }
            bool bLeader = m_pData.m_listAtkID[0].m_lUID == m_pUser.m_lUID;
            if (guild_War_User_List_Item.m_pWarUser.m_lUID == m_pUser.m_lUID)
            {
                switch (m_pData.m_eRallyState)
                {
                    case ERallyState.IDLE:
                        if (bLeader)
                        {
                            Normal_Cancel(guild_War_User_List_Item.m_pWarUser);
                        }
                        else
                        {
                            MyReturn();
                        }
                        break;
                    case ERallyState.ATK_MOVE:
                        Item_Cancel(guild_War_User_List_Item.m_pWarUser);
                        break;
                }
            }
            else if (bLeader && guild_War_User_List_Item.m_pWarUser.m_strTag.Equals(m_pUser.m_pGuild.m_strTag) && m_pData.m_eRallyState == ERallyState.IDLE && guild_War_User_List_Item.m_bKick)
            {
                Kick_Out(guild_War_User_List_Item.m_pWarUser);
            }
        }
    }

    /// <summary>
    /// Button handler that follows the same choices Set_BtnUI used to label the button.
    /// </summary>
    public void Cancel()
    {
        if (m_eRallyPos == EAtkPos.ATK && m_pData.m_eRallyState <= ERallyState.ATK_MOVE)
        {
            bool bJoined = false;
            for (int i = m_pData.m_listAtkID.Count - 1; i > -1; i--)
            {
                if (m_pData.m_listAtkID[i].m_lUID == m_pUser.m_lUID)
                {
                    bJoined = true;
                    break;
                }
            }
            if (m_pData.m_eRallyState == ERallyState.IDLE)
            {
                m_sUI.objBtnActive.SetActive(value: true);
                if (!bJoined)
                {
                    Join();
                    return;
                }
                if (m_pData.m_listAtkID[0].m_lUID == m_pUser.m_lUID)
                {
                    Normal_Cancel(m_pData.m_listAtkID[0].m_pData);
                    return;
                }
                MyReturn();
                return;
            }
            // After IDLE, the local user's own entry goes to Item_Cancel.
            for (int i = m_pData.m_listAtkID.Count - 1; i > -1; i--)
            {
                if (m_pData.m_listAtkID[i].m_lUID == m_pUser.m_lUID)
                {
                    Item_Cancel(m_pData.m_listAtkID[i].m_pData);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Refuses in this order: IS_Atk false (message 52), corps limit reached, already listed
    /// (message 102). It then opens the corps screen aimed at the first attacker's position.
    /// </summary>
    private void Join()
    {
        if (!m_pUser.IS_Atk())
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(52));
            return;
        }
        if (m_pUser.Check_MaxTarToCorps())
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_CorpsMax, 47, null, null);
            return;
        }
        for (int i = m_pData.m_listAtkID.Count - 1; i > -1; i--)
        {
            if (m_pData.m_listAtkID[i].m_lUID == m_pUser.m_lUID)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(102));
                return;
            }
        }
        ETarToType eWarType = ETarToType.RALLY_MOVE;
        // Outside RALLY_ATK, a running timer on buff slot 3 asks for confirmation first and passes
        // true instead of false to Set_TarGet.
        if (m_pData.m_eMyState != EWarData_MyState.RALLY_ATK && m_pUser.m_apBuff[3].m_pETime.Get_Time(true) > 0)
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 51, null, delegate (EMsgBtn eBtn, object objMsg)
            {
                if (eBtn == EMsgBtn.YES)
                {
                    m_pInter.State_Change(EInterState.Inter_Battle_Corps, bBack: false);
                    m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eWarType, m_pMgr.Get_IDToType(m_pData.m_listAtkID[0].m_lUID), m_pData.m_listAtkID[0].m_pData.m_nPosX, m_pData.m_listAtkID[0].m_pData.m_nPosY, true, (int)m_pData.m_listAtkID[0].m_byValue, EEventIdx.MAX);
                }
            });
            return;
        }
        m_pInter.State_Change(EInterState.Inter_Battle_Corps, bBack: false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eWarType, m_pMgr.Get_IDToType(m_pData.m_listAtkID[0].m_lUID), m_pData.m_listAtkID[0].m_pData.m_nPosX, m_pData.m_listAtkID[0].m_pData.m_nPosY, false, (int)m_pData.m_listAtkID[0].m_byValue, EEventIdx.MAX);
    }

    /// <summary>
    /// Same checks as Join against the defender list, then aims at the first defender.
    /// </summary>
    private void JoinDef()
    {
        if (!m_pUser.IS_Atk())
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(52));
            return;
        }
        if (m_pUser.Check_MaxTarToCorps())
        {
            m_pMsg.Set_Msg(EMsgPopup.Msg_CorpsMax, 47, null, null);
            return;
        }
        for (int i = m_pData.m_listDefID.Count - 1; i > -1; i--)
        {
            if (m_pData.m_listDefID[i].m_lUID == m_pUser.m_lUID)
            {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(102));
                return;
            }
        }
        ETarToType eTarToType = ETarToType.USER_CONGRUENCE;
        // The target kind follows the first defender's world object type; any other type keeps
        // USER_CONGRUENCE.
        switch (m_pMgr.Get_IDToType(m_pData.m_listDefID[0].m_lUID))
        {
            case EWorldObj_Type.USER:
                eTarToType = ETarToType.USER_CONGRUENCE;
                break;
            case EWorldObj_Type.GUILD:
                eTarToType = ETarToType.GUILD_BUILD_CONGRUENCE;
                break;
            case EWorldObj_Type.KING:
            case EWorldObj_Type.TOWER:
                eTarToType = ETarToType.ACASTLE_BUILD_CONGRUENCE;
                break;
        }
        m_pInter.State_Change(EInterState.Inter_Battle_Corps, bBack: false);
        m_pInter.m_tfNowInter.GetComponent<Inter_Battle_Corps>().Set_TarGet(eTarToType, m_pMgr.Get_IDToType(m_pData.m_listDefID[0].m_lUID), m_pData.m_listDefID[0].m_pData.m_nPosX, m_pData.m_listDefID[0].m_pData.m_nPosY, false, (int)m_pData.m_listDefID[0].m_byValue, EEventIdx.MAX);
    }

    /// <summary>
    /// Acts on the first matching entry only; the popup gets that entry's m_byValue, and a YES
    /// reloads the data and redraws.
    /// </summary>
    private void MyReturn()
    {
        for (int i = m_pData.m_listAtkID.Count - 1; i > -1; i--)
        {
            if (m_pData.m_listAtkID[i].m_lUID == m_pUser.m_lUID)
            {
                object[] objParams = new object[1] { (int)m_pData.m_listAtkID[i].m_byValue };
                m_pMsg.Set_Msg(EMsgPopup.Msg_Corps_Return_ItemUse, 49, objParams, delegate (EMsgBtn eBtn, object objMsg)
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pData.Reset_Data(-1, delegate
                        {
                            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(69));
                            UI_Reset();
                        });
                    }
                });
                break;
            }
        }
    }

    /// <summary>
    /// Cancel mode 0 passes the entry's m_byValue; the panel stays open and is redrawn.
    /// </summary>
    private void Normal_Cancel(GuildWar_UserData pUser)
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 58, null, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pData.Cancel(0, pUser.m_byValue, delegate
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(68));
                    UI_Reset();
                });
            }
        });
    }

    /// <summary>
    /// Popup parameters are item kind, id 14, value 208 and whether the user lacks that item.
    /// </summary>
    private void Item_Cancel(GuildWar_UserData pUser)
    {
        object[] objParams = new object[4]
        {
            EItemKind.EXPENDABILITYITEM,
            14,
            208,
            m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 14) == null
        };
        m_pMsg.Set_Msg(EMsgPopup.Msg_Item_Use_2, 58, objParams, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                // Whether the item is held is checked again at confirm time: mode 1 without it, 2
                // with it. Success closes the panel instead of redrawing.
                m_pData.Cancel((m_pUser.Search_Item(EItemKind.EXPENDABILITYITEM, 14) == null) ? 1 : 2, pUser.m_byValue, delegate
                {
                    m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(68));
                    CloseBtn();
                });
            }
        });
    }

    /// <summary>
    /// The popup shows the kicked user's name; on success the panel is redrawn.
    /// </summary>
    private void Kick_Out(GuildWar_UserData pUser)
    {
        m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 34, new object[1] { pUser.m_strName }, delegate (EMsgBtn eBtn, object objMsg)
        {
            if (eBtn == EMsgBtn.YES)
            {
                m_pData.Kick_Out(pUser.m_lUID, pUser.m_byValue, delegate
                {
                    UI_Reset();
                });
            }
        });
    }
}

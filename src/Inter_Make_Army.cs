/*
 * Drives a panel for training troops at a building tile. The player picks an army type and a level
 * from a horizontal scroll list, then sets a count with a slider, input field or step buttons.
 * Training starts either by paying resources or by paying cash to finish at once. Set_Tile stores
 * the tile and calls Select_Army, which rebuilds the level list and jumps to the building's
 * highest allowed level. Set_UI then refills names, stats, the owned count, either the limit
 * notice or the count-and-price panel, and the resource price grid. Update polls the scroll event
 * each frame, and most button handlers return early unless a tutorial click check passes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Inter_Make_Army : Mgr, IInterEvent
{
    [System.Serializable]
    private struct SActiveUI
    {
        public GameObject objActive;

        public SPriceUI sPrice;
        public SCntSetUI sCnt;
        public SStartBtnUI[] asStartBtn;

        public GameObject objTutoEff;
    }

    [System.Serializable]
    private struct SArmyListUI
    {
        public IdxScrollMoveEvent pScrollEvent;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;

        public GameObject[] aobjWayBtn;

        /// <summary>
        /// Zero-based index of the selected level. Army tables and count arrays are always read at
        /// nSelectLV + 1, so index 0 means level 1.
        /// </summary>
        [HideInInspector] public int nSelectLV;
        [HideInInspector] public EArmyType eSelectArmy;

        public Text txtArmyName;

        public Text txtArmyCnt;

        public Transform tfSelectPosList;
    }

    [System.Serializable]
    private struct SBtnUI
    {
        public Image imgBtn;
        public Text txtLabel;

        public GameObject objPopUpEff;
    }

    [System.Serializable]
    private struct SCntSetUI
    {
        public InputField pInput;
        public Text txtMax;
        public Slider pSlider;
    }

    [System.Serializable]
    private struct SNoneUI
    {
        public GameObject objActive;
        public Text txtLabel;
    }

    [System.Serializable]
    private struct SPriceUI
    {
        public ScrollRect pScroll;
        public RectTransform rtfList;
        public RectTransform rtfPrefab;
    }

    [System.Serializable]
    private struct SStartBtnUI
    {
        public Image imgBtn;
        public Text txtLabel;
        public Text txtName;
    }

    [System.Serializable]
    private struct SStatUI
    {
        public Text[] atxtStatName;
        public Text[] atxtStatValue;
    }

    [System.Serializable]
    private struct SUI
    {
        public SArmyListUI sArmy;
        public UITItle pTitle;
        public Text txtSkillName;
        public Text txtSkillInfo;

        public SStatUI sStat;

        public SNoneUI sLimit;
        public SActiveUI sPrice;

        public SBtnUI[] asArmyBtn;
        public SBtnUI sRetireBtn;

        public Sprite[] asprBtn;
    }

    [SerializeField]
    private SUI m_sUI;

    private TileInfo m_pTile;

    /// <summary>
    /// Set by SetPopUpEff and cleared by CloseBtn. At the end of Set_UI it turns the tutorial
    /// effect back on if that refresh left it off.
    /// </summary>
    private bool m_isTutoEffOn;

    /// <summary>
    /// Reads the building through the tile on every access, so Set_Tile must run before any member
    /// that uses m_pBuild.
    /// </summary>
    private Build_Info m_pBuild { get { return m_pTile.m_pBuild; } }

    public void Set_Active()
    {
        return;
    }

    public void BackCall()
    {
        // Content is refreshed before the object is shown again, so returning to this panel never
        // displays stale counts or prices.
        Set_UI();
        this.gameObject.SetActive(true);

        return;
    }

    public void UI_Reset()
    {
        Set_UI();

        return;
    }

    public void CloseBtn()
    {
        // The flag is cleared before the check, so the tutorial effect is dropped even when
        // closing is refused.
        m_isTutoEffOn = false;

        // Closing goes through when the building is in PLAY state. Otherwise it depends on the
        // tutorial click check for step 0.
        if (m_pBuild.m_eState != EBuildState.PLAY &&
            !m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 0, true))
            return;

        m_pInter.Back_StateChange();
    }

    public void Set_Tile(TileInfo pTile)
    {
        m_pTile = pTile;

        // Army type 1 skips the tutorial check inside Select_Army, so opening the panel always
        // selects it and builds its list.
        Select_Army(1);

        this.gameObject.SetActive(true);

        return;
    }

    private void Set_List()
    {
        int i;
        TArmyData[] apArmy = m_pTool.m_apArmy[(int)m_sUI.sArmy.eSelectArmy];
        // Entry 0 of each army table is not treated as a level, so list item i shows apArmy[i +
        // 1]. For example, a table of 11 entries gives 10 items.
        int nMaxCnt = m_pTool.m_apArmy[(int)m_sUI.sArmy.eSelectArmy].Length - 1;

        m_pUtil.Load_Prefab_List(nMaxCnt, m_sUI.sArmy.rtfList, m_sUI.sArmy.rtfPrefab);

        Vector2 vPrefabSize = m_sUI.sArmy.pScrollEvent.Get_OneSize();
        Vector3 vSetStep = new Vector3(vPrefabSize.x, 0, 0);
        // The list is sized to item width times item count, and the first item starts at minus
        // half of (list width minus item width). With 200-wide items and 10 items, the list is
        // 2000 wide and items run from x -900 to 900.
        m_sUI.sArmy.rtfList.sizeDelta = new Vector2(vPrefabSize.x * nMaxCnt, m_sUI.sArmy.rtfList.sizeDelta.y);
        Vector3 vSetPos = new Vector3(-(m_sUI.sArmy.rtfList.sizeDelta.x - vPrefabSize.x) * 0.5f, 0, 0);

        for (i = 0; i < nMaxCnt; i++)
        {
            RectTransform tItem = m_sUI.sArmy.rtfList.GetChild(i).GetComponent<RectTransform>();
            tItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            tItem.anchoredPosition = vSetPos;
            tItem.localScale = Vector3.one;

            ArmyIllust_Item_List pItem = tItem.GetComponent<ArmyIllust_Item_List>();

            pItem.Set_Img(apArmy[i + 1].byImgIdx);

            pItem.Set_Select(m_sUI.sArmy.nSelectLV == i, true, false);

            vSetPos += vSetStep;
        }

        // Runs after the children are placed and the list is resized, so the scroll event works
        // with the final layout.
        m_sUI.sArmy.pScrollEvent.SizeReset();
    }

    private void Set_PriceList()
    {
        int i;
        TArmyData tData = m_pTool.m_apArmy[(int)m_sUI.sArmy.eSelectArmy][m_sUI.sArmy.nSelectLV + 1];

        int nMaxCnt = 0;
        // Counts how many of the level's four price slots are positive; only those get a grid
        // item.
        for (i = 0; i < 4; i++)
        {
            if (tData.anPrice[i] > 0)
                nMaxCnt++;
        }

        m_pUtil.Load_Prefab_List(nMaxCnt, m_sUI.sPrice.sPrice.rtfList, m_sUI.sPrice.sPrice.rtfPrefab);

        float fX = m_sUI.sPrice.sPrice.rtfPrefab.rect.width;
        float fY = m_sUI.sPrice.sPrice.rtfPrefab.rect.height;
        // The number of rows is the count divided by two, rounded up, so 3 prices give 2 rows.
        int nYMax = nMaxCnt / 2;
        if (nMaxCnt % 2 > 0)
            nYMax++;

        // Items are laid out in two columns at x -fX/2 and +fX/2. Rows start at y fY*(rows-1)/2,
        // so 2 rows of height 50 sit at 25 and -25.
        float fSx = -fX * 0.5f;
        float fSy = fY * (nYMax - 1) * 0.5f;
        m_sUI.sPrice.sPrice.rtfList.sizeDelta = new Vector2(m_sUI.sPrice.sPrice.rtfList.rect.width, fY * nYMax);

        int j, nLoopIdx = 0;

        for (i = 0; i < nYMax; i++)
        {
            for (j = 0; j < 2; j++)
            {
                if (nLoopIdx == nMaxCnt)
                    break;

                RectTransform tItem = m_sUI.sPrice.sPrice.rtfList.GetChild(nLoopIdx).GetComponent<RectTransform>();
                tItem.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
                tItem.anchoredPosition = new Vector2(fSx, fSy);
                tItem.localScale = Vector3.one;

                MakeArmyPriceList_Item pItem = tItem.GetComponent<MakeArmyPriceList_Item>();

                // The figure shown is the total price for the current slider count, taken from
                // Get_MakeArmyPrice for resource index nLoopIdx.
                pItem.Set_Data(EItemKind.RESITEM, nLoopIdx, 0,
                                m_pMula.Get_MakeArmyPrice(m_sUI.sArmy.eSelectArmy, m_sUI.sArmy.nSelectLV + 1, (int)m_sUI.sPrice.sCnt.pSlider.value, (EResItem)nLoopIdx));

                nLoopIdx++;

                fSx += fX;
            }

            fSx = -fX * 0.5f;
            fSy -= fY;
        }

        m_pUtil.Set_Active_Scrollbar(m_sUI.sPrice.sPrice.pScroll, false);
    }

    private void Update()
    {
        // Selection changes made by dragging the list reach the UI only here. Select_Pos with
        // bDirect false also relies on this poll to refresh.
        if (m_sUI.sArmy.nSelectLV != m_sUI.sArmy.pScrollEvent.Get_NowIdx())
        {
            m_sUI.sArmy.nSelectLV = m_sUI.sArmy.pScrollEvent.Get_NowIdx();
            Set_UI();
        }

        return;
    }

    public void Set_UI()
    {
        int eArmy = (int)m_sUI.sArmy.eSelectArmy;
        int nLv = m_sUI.sArmy.nSelectLV + 1;
        TArmyData tData = m_pTool.m_apArmy[eArmy][nLv];

        // Title Set---------------------------------------------------
        m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(148));

        // UI Set-------------------------------------------------------
        m_sUI.sArmy.txtArmyName.text = new StringBuilder().AppendFormat("Lv. {0} {1}", m_sUI.sArmy.nSelectLV + 1, tData.strName).ToString();

        // Starts from the stored total. The loop below then adds troops placed in active corps.
        long lCnt = m_pUser.m_apArmyCnt[eArmy][nLv].m_lTotalCnt;
        m_sUI.txtSkillName.text = tData.pTSkill.strName;
        m_sUI.txtSkillInfo.text = tData.pTSkill.Get_Info(1);
        // The owned count adds troops placed in corps whose state is past FIELD_OBJ_IDLE to the stored
        // total. Only filled formation slots of the same army type and level are counted.
        for (int i = m_pUser.m_apCorps.Length - 1; i > -1; i--)
        {
            if (m_pUser.m_apCorps[i].m_eState > ECorpsState.FIELD_OBJ_IDLE)
            {
                for (int j = 0; j < (int)EFormation_Pos.MAX; j++)
                {
                    if (m_pUser.m_apCorps[i].m_pTFm.aeAtkType[j] == EAtkType.NONE)
                        continue;

                    if ((int)m_pUser.m_apCorps[i].m_apTroop[j].m_eArmyType != eArmy)
                        continue;

                    if (m_pUser.m_apCorps[i].m_apTroop[j].m_nLV != nLv)
                        continue;

                    lCnt += m_pUser.m_apCorps[i].m_apTroop[j].m_nCnt;
                }
            }
        }
        m_sUI.sArmy.txtArmyCnt.text = m_pUtil.CommaValue(lCnt);

        // Get_StatValue fills alStat. Index 1 is shown as the base value and index 2, when
        // positive, as a green bonus. Five stats are listed, and the sixth row shows weight.
        long[] alStat = new long[3];
        for (int i = 0; i < 5; i++)
        {
            int j = i;
            m_sUI.sStat.atxtStatName[j].text = m_pStr.Troop_StatName(i);

            tData.Get_StatValue(i, alStat, true);

            if (alStat[2] > 0)
                m_sUI.sStat.atxtStatValue[j].text = new StringBuilder().AppendFormat("{0}<color=#00ff00> + {1}</color>", alStat[1], alStat[2]).ToString();
            else
                m_sUI.sStat.atxtStatValue[j].text = new StringBuilder().Append(alStat[1]).ToString();
        }
        m_sUI.sStat.atxtStatName[5].text = m_pStr.Get_InterMsg(570);
        m_sUI.sStat.atxtStatValue[5].text = new StringBuilder().Append(tData.byWeight).ToString();

        // The buildable count comes from the building and is then capped so owned plus new does
        // not exceed m_alEtcValue[21]. With a cap of 1000, 900 owned and 300 buildable, the count
        // becomes 100.
        long lCanCnt = m_pMula.Get_MakeArmyMaxCnt(m_pBuild, m_sUI.sArmy.eSelectArmy, nLv);
        long lMax = m_pTool.m_alEtcValue[21];
        if ((lCnt + lCanCnt) > lMax)
            lCanCnt = lMax - lCnt;

        // The limit notice replaces the price panel when nothing can be made or the level is above
        // the building's anValue[1].
        if ((lCanCnt < 1) ||
            nLv > m_pBuild.m_pTNValue.anValue[1])
        {
            m_sUI.sLimit.objActive.SetActive(true);
            m_sUI.sPrice.objActive.SetActive(false);
            // The message is chosen in order: stored total equal to the cap, then level too high
            // (naming the required building and level), then the remaining case.
            if (m_pUser.m_apArmyCnt[eArmy][nLv].m_lTotalCnt == lMax)
                m_sUI.sLimit.txtLabel.text = m_pStr.Get_InterMsg(149);
            else if (nLv > m_pBuild.m_pTNValue.anValue[1])
                m_sUI.sLimit.txtLabel.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(147), m_pTool.m_apBuild[4].strName, tData.byLimitBuildLV).ToString();
            else//min 1
                m_sUI.sLimit.txtLabel.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(150), m_pTool.m_apBuild[20].strName).ToString();
        }
        else
        {
            m_sUI.sLimit.objActive.SetActive(false);
            m_sUI.sPrice.objActive.SetActive(true);

            // The slider range becomes 1..lCanCnt. Set_Cnt(max) preselects the largest count,
            // which also refreshes the cost labels and the price grid.
            m_sUI.sPrice.sCnt.pSlider.maxValue = lCanCnt;
            m_sUI.sPrice.sCnt.pSlider.minValue = 1;
            Set_Cnt((int)m_sUI.sPrice.sCnt.pSlider.maxValue);

            m_sUI.sPrice.sCnt.txtMax.text = new StringBuilder().AppendFormat("/ {0}", m_sUI.sPrice.sCnt.pSlider.maxValue).ToString();

            if (nLv > m_pBuild.m_pTNValue.anValue[1])
            {
                m_sUI.sPrice.asStartBtn[0].imgBtn.GetComponent<Button>().enabled = false;
                m_sUI.sPrice.asStartBtn[0].imgBtn.sprite = m_sUI.asprBtn[2];
                m_sUI.sPrice.asStartBtn[1].imgBtn.GetComponent<Button>().enabled = false;
                m_sUI.sPrice.asStartBtn[1].imgBtn.sprite = m_sUI.asprBtn[2];
            }
            else
            {
                m_sUI.sPrice.asStartBtn[0].imgBtn.GetComponent<Button>().enabled = true;
                m_sUI.sPrice.asStartBtn[0].imgBtn.sprite = m_sUI.asprBtn[3];
                m_sUI.sPrice.asStartBtn[1].imgBtn.GetComponent<Button>().enabled = true;
                m_sUI.sPrice.asStartBtn[1].imgBtn.sprite = m_sUI.asprBtn[4];
            }

            // While a tutorial is running, the tutorial effect on the price panel is shown;
            // otherwise it is hidden.
            if (m_pUser.m_pTuto.m_bISTuto)
            {
                m_sUI.sPrice.objTutoEff.SetActive(true);
            }
            else
            {
                m_sUI.sPrice.objTutoEff.SetActive(false);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            // Army types start at 1, so button i is lit (sprite 1) when the selected type equals i
            // + 1.
            m_sUI.asArmyBtn[i].imgBtn.sprite = m_sUI.asprBtn[(int)m_sUI.sArmy.eSelectArmy == (i + 1) ? 1 : 0];
            m_sUI.asArmyBtn[i].txtLabel.text = m_pStr.Get_InterMsg(19 + i);
        }

        m_sUI.sRetireBtn.txtLabel.text = m_pStr.Get_InterMsg(769);

        for (int i = m_sUI.sArmy.rtfList.childCount - 1; i > -1; i--)
        {
            RectTransform tItem = m_sUI.sArmy.rtfList.GetChild(i).GetComponent<RectTransform>();
            // An item is marked selected when its level (i + 1) matches. The third flag marks that
            // the selected level is above the building limit.
            tItem.GetComponent<ArmyIllust_Item_List>().Set_Select(nLv == (i + 1), true, nLv > m_pBuild.m_pTNValue.anValue[1]);
        }

        for (int i = m_sUI.sArmy.tfSelectPosList.childCount - 1; i > -1; i--)
        {
            // Only the marker under the selected level's position child is active.
            if (nLv == (i + 1))
                m_sUI.sArmy.tfSelectPosList.GetChild(i).GetChild(0).gameObject.SetActive(true);
            else
                m_sUI.sArmy.tfSelectPosList.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        Set_PriceList();

        // Can only switch the effect on, keeping it visible across refreshes after SetPopUpEff.
        if (!m_sUI.sPrice.objTutoEff.activeSelf)
            m_sUI.sPrice.objTutoEff.SetActive(m_isTutoEffOn);
    }

    private void Select_Pos(int nIdx, bool bDirect)
    {
        // The index is clamped to 0..Length before the scroll moves. With bDirect, the selection
        // and UI update at once; otherwise Update picks up the new index once the scroll reports
        // it.
        int nMax = m_pTool.m_apArmy[(int)m_sUI.sArmy.eSelectArmy].Length;
        if (nIdx < 0)
            nIdx = 0;
        if (nIdx > nMax)
            nIdx = nMax;

        m_sUI.sArmy.pScrollEvent.Select_Pos(nIdx, bDirect);

        if (bDirect)
        {
            m_sUI.sArmy.nSelectLV = nIdx;
            Set_UI();
        }
    }

    public void Select_Army(int nArmy)
    {
        // Army 1 bypasses the check; other types use tutorial step 10 + nArmy.
        if (nArmy != 1 && !m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 10 + nArmy, true))
            return;

        m_sUI.sArmy.eSelectArmy = (EArmyType)nArmy;

        Set_List();
        // Jumps to the building's highest allowed level, converted to a zero-based index.
        Select_Pos(m_pBuild.m_pTNValue.anValue[1] - 1, true);
    }

    public void SetPopUpEff(int nIdx)
    {
        // Highlights one army button and keeps the price tutorial effect alive through later
        // Set_UI calls until CloseBtn.
        m_sUI.asArmyBtn[nIdx].objPopUpEff.SetActive(true);
        m_sUI.sPrice.objTutoEff.SetActive(true);

        m_isTutoEffOn = true;
    }

    public void Move_ArmyPos(int nLv)
    {
        // Animated move; the UI refreshes later from Update.
        Select_Pos(nLv, false);
    }

    public void LeftBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 1, true))
            return;

        // Moves one level left without refreshing at once; Select_Pos keeps the index from going
        // below 0.
        Select_Pos(m_sUI.sArmy.nSelectLV - 1, false);
    }

    public void RightBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 2, true))
            return;

        Select_Pos(m_sUI.sArmy.nSelectLV + 1, false);
    }

    public void MakeStartBtn_Cash()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 3, true))
            return;

        // A 1.5 second timer blocks repeat presses, so a second tap inside the window sends no
        // second request.
        if (!m_pInter.IsTimeCount_Counting())
            m_pInter.SetTimeCount(1.5f);
        else
            return;

        int nCnt = (int)m_sUI.sPrice.sCnt.pSlider.value;
        long lCashUse = m_pMula.Get_MakeArmyPrice_Cash(m_pBuild, m_sUI.sArmy.eSelectArmy, m_sUI.sArmy.nSelectLV + 1, nCnt);

        // If cash is short, a popup offers to open the cash item list instead of sending the
        // request.
        if (m_pUser.Get_TotalCash() < lCashUse)
        {
            object[] aobjMsg = new object[1];
            aobjMsg[0] = m_pStr.Get_InterMsg(5);
            m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobjMsg, (eBtn, objMsg) =>
            {
                if (eBtn == EMsgBtn.YES)
                    m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
                return;
            });
            return;
        }

        // Pays cash for an immediate build at the selected level and count. The panel closes only
        // on a SUCCESS code.
        m_pBuild.Build_MakeArmy_Accelerate(0, m_sUI.sArmy.eSelectArmy, m_sUI.sArmy.nSelectLV + 1, nCnt, (nCode) =>
        {
            if (nCode == (int)ENetNoticeCode.SUCCESS)
                CloseBtn();
        });
    }

    public void MakeStartBtn()
    {
        // Here the repeat-press timer is set before the tutorial check, so a refused tutorial
        // click still starts the timer.
        if (!m_pInter.IsTimeCount_Counting())
            m_pInter.SetTimeCount(1.5f);
        else
            return;

        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 6, true))
            return;

        EArmyType eArmy = m_sUI.sArmy.eSelectArmy;
        int nLV = m_sUI.sArmy.nSelectLV + 1;
        int nCnt = (int)m_sUI.sPrice.sCnt.pSlider.value;

        // Checks the four resources in order, and the first one that falls short opens a popup and
        // stops. Because the method returns right away, the lambda still sees that same i.
        for (int i = 0; i < 4; i++)
        {
            if (m_pUser.m_alRes[i] < m_pMula.Get_MakeArmyPrice(eArmy, nLV, nCnt, (EResItem)i))
            {
                object[] aobj = new object[1];
                aobj[0] = m_pStr.Get_InterMsg(1 + i);
                m_pMsg.Set_Msg(EMsgPopup.Msg_Move_ResBuy, 6, aobj, (eBtn, objMsg) =>
                {
                    if (eBtn == EMsgBtn.YES)
                    {
                        m_pInter.State_Change(EInterState.Inter_Res_ItemList, false);
                        // The shortfall is worked out when YES is pressed and passed to the
                        // resource shop list opened for that resource.
                        long lValue = m_pMula.Get_MakeArmyPrice(eArmy, nLV, nCnt, (EResItem)i) - m_pUser.m_alRes[i];
                        m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().Set_ItemList(i, lValue);
                        m_pInter.m_tfNowInter.GetComponent<Inter_Res_ItemList>().List_ChangeBtn(i);
                    }
                });
                return;
            }
        }

        m_pBuild.Make_Army(eArmy, nLV, nCnt, (nCode) =>
        {
            // The panel closes only when the build request reports SUCCESS.
            if (nCode == (int)ENetNoticeCode.SUCCESS)
                CloseBtn();
        });
    }

    public void RetireBtn()
    {
        // Only the stored total is checked here; troops placed in corps are not counted.
        if (m_pUser.m_apArmyCnt[(int)m_sUI.sArmy.eSelectArmy][m_sUI.sArmy.nSelectLV + 1].m_lTotalCnt <= 0)
        {
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(119));
            return;
        }

        object[] aobjMsg = new object[2];
        aobjMsg[0] = (int)m_sUI.sArmy.eSelectArmy;
        aobjMsg[1] = m_sUI.sArmy.nSelectLV + 1;
        m_pMsg.Set_Msg(EMsgPopup.Msg_Army_Retire, 0, aobjMsg, (eBtn, objMsg) =>
        {
            if (eBtn == EMsgBtn.YES)
            {
                // After a confirmed retire, the level list and all counts are rebuilt.
                Set_List();
                Set_UI();
            }
        });
    }

    private void Set_Cnt(int nCnt)
    {
        // Raises values below 1 to 1. Reading the value back from the slider applies its max too,
        // so typing 5000 with a max of 300 gives 300 and rewrites the input text.
        nCnt = nCnt < 1 ? 1 : nCnt;
        m_sUI.sPrice.sCnt.pSlider.value = nCnt;
        nCnt = (int)m_sUI.sPrice.sCnt.pSlider.value;
        m_sUI.sPrice.sCnt.pInput.text = new StringBuilder().Append(m_sUI.sPrice.sCnt.pSlider.value).ToString();

        m_sUI.sPrice.asStartBtn[0].txtLabel.text = m_pStr.Get_InterMsg(99);
        StringBuilder sb = new StringBuilder();
        sb.Append("</AC> ");
        // The instant-build cash cost is shown in red when total cash is below it.
        int nUse = m_pMula.Get_MakeArmyPrice_Cash(m_pBuild, m_sUI.sArmy.eSelectArmy, m_sUI.sArmy.nSelectLV + 1, nCnt);
        if (m_pUser.Get_TotalCash() < nUse)
        {
            sb.Append("<color=#ff0000>");
            sb.Append(m_pUtil.CommaValue(nUse));
            sb.Append("</color>");
        }
        else
        {
            sb.Append(m_pUtil.CommaValue(nUse));
        }
        m_sUI.sPrice.asStartBtn[0].txtName.text = sb.ToString();

        Set_PriceList();

        // The second button shows the training time for the chosen count.
        m_sUI.sPrice.asStartBtn[1].txtLabel.text = new StringBuilder().AppendFormat("</T> {0}", 
            m_pStr.Get_Time(0, m_pMula.Get_MakeArmyTime(m_pBuild, m_sUI.sArmy.eSelectArmy, m_sUI.sArmy.nSelectLV + 1, nCnt))).ToString();
        m_sUI.sPrice.asStartBtn[1].txtName.text = m_pStr.Get_InterMsg(148);
    }

    public void SliderChange()
    {
        Set_Cnt((int)m_sUI.sPrice.sCnt.pSlider.value);
    }

    public void OnValueChanged_InputField()
    {
        // Empty text counts as 0, which Set_Cnt raises to 1.
        Set_Cnt(m_sUI.sPrice.sCnt.pInput.text.Length < 1 ? 0 : int.Parse(m_sUI.sPrice.sCnt.pInput.text));
    }

    public void Value_ChangeEnd()
    {
        Set_Cnt(m_sUI.sPrice.sCnt.pInput.text.Length < 1 ? 0 : int.Parse(m_sUI.sPrice.sCnt.pInput.text));
    }

    public void UpBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 4, true))
            return;

        // Steps the count up by one; Set_Cnt and the slider range keep it within 1..max.
        Set_Cnt((int)m_sUI.sPrice.sCnt.pSlider.value + 1);
    }

    public void DownBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_MAKE_ARMY_BTN, 5, true))
            return;

        // Steps the count down by one; Set_Cnt keeps it at 1 or more.
        Set_Cnt((int)m_sUI.sPrice.sCnt.pSlider.value - 1);
    }
}

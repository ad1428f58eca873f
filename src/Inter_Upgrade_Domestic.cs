/*
 * Shows the upgrade panel for the building on one tile. Init stores the tile, pans the camera to
 * it and calls Set_UI, which fills the title, the next-level info text, a cash button, a
 * timed-upgrade button and the list of requirements. All building data is read through the stored
 * tile, so Init must run before Set_UI, BackCall or UI_Reset. Both upgrade buttons pass a
 * 1.5-second repeat guard and tutorial checks before asking the building to accelerate or start
 * its upgrade. Success closes the panel through CloseBtn, which also ends the queued action.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

using System.Collections.Generic;

public class Inter_Upgrade_Domestic : Mgr, IInterEvent

{
    //===============================================
    // Developer Functions
    //===============================================
    public void Set_Active()
    {
        
        // Only creates the list when it is missing; it neither fills nor shows the panel, which
        // Init does.
        if(m_listBuild == null) {
            m_listBuild = new List<TBuildData>();
        }
    }
    /// <summary>
    /// Redraws from the stored tile and shows the panel again, so m_pTile must already be set by
    /// Init.
    /// </summary>
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    public void UI_Reset()
    {
        Set_UI();
    }
    //===============================================
    // Custom Structs
    //===============================================
    [System.Serializable]
    private struct SBuildBtnUI
    {
        public Image imgBG;
        public Button btn;
        public Text txtName;
        public Text txtLabel;
    }

    [System.Serializable]
    private struct SBuildLimitUI
    {
        public ScrollRect pScroll;
        public RectTransform rtflist;
        public RectTransform rtfPrefab;
        public Image imgArrow;
    }
    [System.Serializable]
    private struct SNextInfoUI
    {
        public ScrollRect pScroll;
        public Text txtInfo;
    }

    [System.Serializable]
    private struct SUI
    {
        public SBuildLimitUI sLimitInfo;
        public SNextInfoUI sNextInfo;
        public UITItle pTitle;
        public SBuildBtnUI[] sBtnUI;
        public GameObject objTutoEff;
    }
    //===============================================
    // Variables
    //===============================================
    [SerializeField]
    private SUI m_sUI;
    [SerializeField]
    private RectTransform m_rtfBuildViewPos;

    private List<TBuildData> m_listBuild;
    /// <summary>
    /// Tile passed to Init; the three properties below read through it, so any UI refresh before
    /// Init has no building to read.
    /// </summary>
    private TileInfo m_pTile;

    //===============================================
    // Properties
    //===============================================
    private Build_Info m_pBuild
    { get { return m_pTile.m_pBuild; } }
    private TBuildData m_pTBuild
    { get { return m_pBuild.m_pTData; } }
    private TBuildUpgradeData m_pTUp
    { get { return m_pBuild.m_pTUp; } }



    public void Init(TileInfo pInfo)
    {
        m_pTile = pInfo;
        // Pans the main camera so the tile's position lines up with the on-screen view anchor; the
        // main camera needs a Camera_Move component.
        Camera.main.transform.GetComponent<Camera_Move>().Cam_Move_ViewPort(m_rtfBuildViewPos.position, pInfo.transform.position, 60f);

        // Ends the queued action unless its value equals this building's tile index. A matching
        // action keeps running, which also keeps the tutorial effect on in Set_UI.
        if (m_pTile.m_pBuild.m_nTileIdx != m_pQAction.m_nValue) {
            m_pQAction.End();
        }

        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_sUI.pTitle.Set_Title(m_pTBuild.strName);

        
        Set_NextInfo();

        
        // The result of IS_Build_Upgrade(false) picks the button look. -2 to -4 gray both buttons.
        // -1 grays only the timed button when the second build slot entry is above -1. Any other
        // value, or -1 with that entry at -1 or below, clears the gray and enables both buttons.
        switch (m_pBuild.IS_Build_Upgrade(false)) {
            case -1:
                if (m_pUser.m_anBuildSlot[1] > -1) {
                    m_sUI.sBtnUI[0].imgBG.material = null;
                    m_sUI.sBtnUI[1].imgBG.material = m_pRes.m_matGray;
                } else {
                    m_sUI.sBtnUI[0].imgBG.material = null;
                    m_sUI.sBtnUI[1].imgBG.material = null;
                    m_sUI.sBtnUI[0].btn.enabled = true;
                    m_sUI.sBtnUI[1].btn.enabled = true;
                }
                break;
            case -4:
            case -3:
            case -2:
                m_sUI.sBtnUI[0].imgBG.material = m_pRes.m_matGray;
                m_sUI.sBtnUI[1].imgBG.material = m_pRes.m_matGray;
                break;
            default:
                m_sUI.sBtnUI[0].imgBG.material = null;
                m_sUI.sBtnUI[1].imgBG.material = null;
                m_sUI.sBtnUI[0].btn.enabled = true;
                m_sUI.sBtnUI[1].btn.enabled = true;
                break;
        }

        

        m_sUI.sBtnUI[0].txtName.text = new StringBuilder().AppendFormat("{0}", m_pStr.Get_InterMsg(96)).ToString();
        // The cash price turns the label red when the user's total cash is below it: price 500
        // with 300 cash shows red, and price 500 with 500 cash shows white.
        int nCash = m_pTUp.Get_PriceCash();
        m_sUI.sBtnUI[0].txtLabel.text = new StringBuilder().AppendFormat("</AC> {0}", m_pUtil.CommaValue(nCash)).ToString();
        m_sUI.sBtnUI[0].txtLabel.color = m_pUser.Get_TotalCash() < nCash ? Color.red : Color.white;

        // The timed button shows the upgrade duration from Get_Build_UpgrageTime, formatted by
        // Get_Time; the same duration feeds the build slot check in Load_Check_Info.
        m_sUI.sBtnUI[1].txtName.text = new StringBuilder().AppendFormat("</T> {0}", m_pStr.Get_Time(0, m_pMula.Get_Build_UpgrageTime(m_pTUp))).ToString();
        m_sUI.sBtnUI[1].txtLabel.text = m_pStr.Get_InterMsg(95);


        Load_Check_Info();
        
        // The tutorial effect shows while the tutorial runs or while a queued action is still
        // active.
        m_sUI.objTutoEff.SetActive(m_pUser.m_pTuto.m_bISTuto || m_pQAction.IS_Action());
    }
    /// <summary>
    /// Sizes the info text to at least the scroll view's height. If the text's preferred height is
    /// larger, it wins and scrolling is enabled; otherwise the viewport height is kept and
    /// scrolling and its scrollbar are turned off. Example: viewport 300 and text 450 give a
    /// 450-high scrollable text, while text 200 gives 300 and no scrolling.
    /// </summary>
    private void Set_NextInfo()
    {
        m_sUI.sNextInfo.txtInfo.text =  m_pTBuild.Get_BuildStateInfo(m_pBuild.m_lGenUID, m_pBuild.m_nLV, true);
        m_sUI.sNextInfo.txtInfo.SetNativeSize();
        var scr = m_sUI.sNextInfo.pScroll.GetComponent<RectTransform>();
        var h = scr.rect.height;
        if(h < m_sUI.sNextInfo.txtInfo.preferredHeight) {
            h = m_sUI.sNextInfo.txtInfo.preferredHeight;
            m_sUI.sNextInfo.pScroll.enabled = true;
        }else{
            m_sUI.sNextInfo.pScroll.enabled = false;
            m_pUtil.Set_Active_Scrollbar(m_sUI.sNextInfo.pScroll, false);
        }

        m_sUI.sNextInfo.txtInfo.rectTransform.sizeDelta = new Vector2(0, h);
        // Clears any earlier offset of the text so it starts at the top after resizing.
        m_sUI.sNextInfo.txtInfo.rectTransform.anchoredPosition = Vector2.zero;

    }
    /// <summary>
    /// Builds the requirement rows in a fixed order: missing build slot, up to two building
    /// requirements, the price item, then up to four resource prices. It then lays them out top to
    /// bottom in the limit list. Each row carries the upgrade data plus a type and an index that
    /// the row item's Set_Data reads.
    /// </summary>
    private void Load_Check_Info()
    {
        List<Build_Limit_Info> list = new List<Build_Limit_Info>();

        Build_Limit_Info pInfo;

        // Asks for a build slot able to cover the upgrade duration scaled by 1000 as a long; a
        // negative result adds a slot row with index 0.
        int nBuildSlot = m_pUser.Get_BuildSlot(m_pMula.Get_Build_UpgrageTime(m_pTUp) * 1000L);
        if (nBuildSlot < 0) {
            pInfo = new Build_Limit_Info() {
                m_eType = EBuild_Limit_Info_Type.BUILD_SLOT,
                m_pUpgrade = m_pTUp,
                m_nNo = 0
            };
            list.Add(pInfo);
        }

        int n;
        for (n = 0; n < 2; n++) {
            // Only positive entries in abyBuildIdx add a row, with their position n as the index;
            // other entries are skipped.
            if (m_pTUp.abyBuildIdx[n] > 0) {
                pInfo = new Build_Limit_Info() {
                    m_eType = EBuild_Limit_Info_Type.BUILD_LIMIT,
                    m_pUpgrade = m_pTUp,
                    m_nNo = n
                };
                list.Add(pInfo);
            }
        }
        
        // The item row needs both a kind other than NONE and a positive count.
        if (m_pTUp.eIPriceItemKind != EItemKind.NONE && m_pTUp.nPriceItemCnt > 0) {
            pInfo = new Build_Limit_Info() {
                m_eType = EBuild_Limit_Info_Type.PRICE_ITEM,
                m_pUpgrade = m_pTUp,
                m_nNo = n
            };
            list.Add(pInfo);
        }
        
        for (n = 0; n < 4; n++) {
            // Resource prices of zero or below are skipped; each kept price records its position 0
            // to 3 in alPriceRes.
            if (m_pTUp.alPriceRes[n] > 0) {
                pInfo = new Build_Limit_Info() {
                    m_eType = EBuild_Limit_Info_Type.PRICE,
                    m_pUpgrade = m_pTUp,
                    m_nNo = n
                };
                list.Add(pInfo);
            }
        }




        // Load_Prefab_List must leave at least nCount children under the list, because the loop
        // below reads child n for each row. The cell size returned by Set_List_Size is the step
        // between rows.
        int nCount = list.Count;

        // 프리팹 로드
        m_pUtil.Load_Prefab_List(nCount, m_sUI.sLimitInfo.rtflist, m_sUI.sLimitInfo.rtfPrefab);
        // 리스트 뷰 사이즈 조절
        Vector3 vecCellSize = m_pUtil.Set_List_Size(m_sUI.sLimitInfo.pScroll, m_sUI.sLimitInfo.rtflist, m_sUI.sLimitInfo.rtfPrefab, nCount, 2, 2, false, true);


        // 리스트 셋팅
        Vector3 vecPos = new Vector3(0f, 2f, 0f); 
        // Rows start at y 2 and move down by the cell size each time. For example, a cell size of
        // (0, 60, 0) places rows at 2, -58 and -118.
        for (n = 0; n < nCount; n++) {
            RectTransform rtfTemp = m_sUI.sLimitInfo.rtflist.GetChild(n).GetComponent<RectTransform>();
            rtfTemp.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", n).ToString();
            rtfTemp.anchoredPosition = vecPos;
            rtfTemp.localScale = Vector3.one;

            Build_LimitInfoList_Item pItem = rtfTemp.GetComponent<Build_LimitInfoList_Item>();

            pItem.Set_Data(list[n]);

            vecPos -= vecCellSize;
        }

        // Scrolls the list back to the top after refilling.
        m_sUI.sLimitInfo.pScroll.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Hides the arrow image when the limit list cannot scroll or is within 0.2 of the bottom,
    /// where 1 is the top. For example, 0.1 hides it and 0.5 shows it.
    /// </summary>
    void Update()
    {
        if(m_sUI.sLimitInfo.pScroll.enabled == false) {
            m_sUI.sLimitInfo.imgArrow.gameObject.SetActive(false);
            return;
        }

        if (m_sUI.sLimitInfo.pScroll.verticalNormalizedPosition < 0.2f) {
            m_sUI.sLimitInfo.imgArrow.gameObject.SetActive(false);
        }
        else {
            m_sUI.sLimitInfo.imgArrow.gameObject.SetActive(true);
        }
    }

    //===============================================
    // Button Link
    //===============================================
    public void CloseBtn()
    {
        // Tutorial step 1 must pass before closing. Closing returns to the previous state first
        // and then ends the queued action.
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_UPGRADE, 1, true)) {
            return;
        }

        m_pInter.Back_StateChange();
        m_pQAction.End();
    }
    /// <summary>
    /// Passes tutorial step 4, then blocks repeat presses while the 1.5-second time count runs; the
    /// first press starts the count and proceeds to Build_Accelerate(0). On result 0 the tile
    /// finishes its upgrade before CloseBtn, which itself still requires tutorial step 1.
    /// </summary>
    public void CashUpgradeBtn()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_UPGRADE, 4, true)) {
            return;
        }

        if (!m_pInter.IsTimeCount_Counting()) {
            m_pInter.SetTimeCount(1.5f);
        }
        else {
            return;
        }
        m_pBuild.Build_Accelerate(0, (nCode) => {
            if (nCode == 0) {
                m_pTile.BuildUpgradeEnd();
                CloseBtn();
            }
        });
    }
    /// <summary>
    /// Takes the repeat guard before any other check, so a press rejected by the slot test still
    /// starts the 1.5-second count. Only a -1 result is stopped here; any other result goes on to
    /// tutorial step 5 and Set_Upgrade, which closes the panel on code 0.
    /// </summary>
    public void UpgradeBtn()
    {
        if (!m_pInter.IsTimeCount_Counting()) {
            m_pInter.SetTimeCount(1.5f);
        }
        else {
            return;
        }

        int nRtn = m_pBuild.IS_Build_Upgrade(false);
        // With the second build slot entry above -1, a center message is shown. Otherwise a yes/no
        // popup names shop entry 166 in yellow. On YES it opens the BUFF item list with the
        // upgrade duration minus Get_Time(true) of buff entry 1's end time; for example, 3600 and
        // 600 pass 3000.
        if (nRtn == -1) {
            if (m_pUser.m_anBuildSlot[1] > -1) {
                m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(57));
            }
            else {
                object[] aobj = new object[1]{
                new StringBuilder().AppendFormat("<Color=#FFFF00>{0}</Color>", m_pTool.m_apShop[166].strName).ToString(),
            };
                m_pMsg.Set_Msg(EMsgPopup.Msg_YN, 56, aobj, (eBtn, obj) => {
                    if (eBtn == EMsgBtn.YES) {
                        m_pInter.State_Change(EInterState.Inter_ItemList, false);
                        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.BUFF, 1, m_pMula.Get_Build_UpgrageTime(m_pTUp) - m_pUser.m_apBuff[1].m_pETime.Get_Time(true));
                    }
                });
            }
            return;
        }

        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_UPGRADE, 5, true)) {
            return;
        }
        
        m_pBuild.Set_Upgrade((nCode) => {
            if (nCode == 0) {
                CloseBtn();
            }
        });
    }
    /// <summary>
    /// Opens the cash item list once tutorial step 6 passes.
    /// </summary>
    public void View_CashITemList()
    {
        if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.BUILD_UPGRADE, 6, true)) {
            return;
        }

        m_pInter.State_Change(EInterState.Inter_Cash_ItemList, false);
    }
}

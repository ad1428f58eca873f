/*
 * Shows one row in a list of requirements for a building upgrade: a busy build slot, a required
 * building level, a resource cost or an item cost. Set_Data stores the requirement and, for a
 * slot, looks up the building in that slot; Set_UI then fills the icon, the texts and their
 * colours, and shows either a completion mark or an action button. Update calls TimeCheck every
 * frame, which for slot rows rewrites the remaining time and calls Reset_UI on m_pInter once the
 * building is neither upgrading nor being removed, or its time has run out. SelectBtn performs the
 * button's action for each requirement type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Build_LimitInfoList_Item : Mgr {
    /// <summary>
    /// Holds the row's widgets, assigned through the serialized field. Every case in Set_UI
    /// activates exactly one of objComplete and objBtn, so the row shows either "met" or an action.
    /// </summary>
    [System.Serializable]
    private struct SUI
    {
        public Image imgIcon;
        public Text txtInfo;
        public Text txtValue;

        public GameObject objComplete;

        public GameObject objBtn;
        public Text txtLabel;
    }

    [SerializeField]
    private SUI m_sUI;

    /// <summary>
    /// The meaning of m_nNo depends on m_eType. It is a slot index into m_anBuildSlot, an index
    /// into abyBuildIdx and abyBuildLV, or a resource index into alPriceRes and m_alRes.
    /// </summary>
    public Build_Limit_Info m_pInfo;
    /// <summary>
    /// Only set for BUILD_SLOT rows, and only read in that case.
    /// </summary>
    private Build_Info m_pBuild;

    /// <summary>
    /// Must run before the first Update, because TimeCheck reads m_pInfo every frame.
    /// </summary>
    public void Set_Data(Build_Limit_Info pInfo)
    {
        m_pInfo = pInfo;

        switch (m_pInfo.m_eType)
        {
            case EBuild_Limit_Info_Type.BUILD_SLOT:
                // Two lookups: the slot index gives the tile stored in m_anBuildSlot, and that
                // tile gives the building's info.
                m_pBuild = m_pUser.Get_TileBuildInfo(m_pUser.m_anBuildSlot[m_pInfo.m_nNo]);
                break;
        }

        Set_UI();
    }

    void Update()
    {
        TimeCheck();
    }

    private void Set_UI()
    {
        // In the comparing cases, lNo holds what the player has and lLimit what is required.
        long lNo = 0;
        long lLimit = 0;
        StringBuilder strBuild = new StringBuilder();

        switch (m_pInfo.m_eType)
        {
            case EBuild_Limit_Info_Type.BUILD_SLOT:
                strBuild.Length = 0;
                // Level 0 selects message 94 and any other level selects 95. The name then gets
                // the level being reached, so a level 2 building shows "(Lv.3)".
                if (m_pBuild.m_nLV == 0)
                {
                    strBuild.Append(m_pStr.Get_InterMsg(94));
                }
                else
                {
                    strBuild.Append(m_pStr.Get_InterMsg(95));
                }
                strBuild.Append(" ");
                strBuild.Append(m_pBuild.m_pTData.strName);
                strBuild.AppendFormat("(Lv.{0})", m_pBuild.m_nLV + 1);
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, 14);
                m_sUI.imgIcon.SetNativeSize();
                m_sUI.txtInfo.text = strBuild.ToString();
                m_sUI.txtInfo.color = Color.red;
                m_sUI.txtValue.color = Color.red;

                // txtValue is not written here; TimeCheck fills it with the remaining time. Its
                // red colour is set just above.
                TimeCheck();

                m_sUI.objComplete.SetActive(false);
                m_sUI.objBtn.SetActive(true);
                // Slot rows never show the completion mark, so the button with message 96 is
                // always visible.
                m_sUI.txtLabel.text = m_pStr.Get_InterMsg(96);
                break;

            case EBuild_Limit_Info_Type.BUILD_LIMIT:
                // nNo is a building kind, used both as an index into m_apBuild and for the
                // player's owned level.
                int nNo = m_pInfo.m_pUpgrade.abyBuildIdx[m_pInfo.m_nNo];

                strBuild.Length = 0;
                TBuildData pData = m_pTool.m_apBuild[nNo];
                strBuild.Append(pData.strName);
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.BUILDING, pData.byImgNo);
                m_sUI.txtInfo.text = strBuild.ToString();

                lNo = m_pUser.Get_PossessBuildLV(nNo);
                lLimit = m_pInfo.m_pUpgrade.abyBuildLV[m_pInfo.m_nNo];
                m_sUI.txtValue.text = new StringBuilder().AppendFormat("Lv.{0}/Lv.{1}", lNo, lLimit).ToString();
                // The requirement counts as met when the owned level reaches the limit. Lv.3/Lv.5
                // shows red with the button; Lv.5/Lv.5 shows white with the completion mark.
                if (lNo < lLimit)
                {
                    m_sUI.txtInfo.color = Color.red;
                    m_sUI.txtValue.color = Color.red;

                    m_sUI.objComplete.SetActive(false);
                    m_sUI.objBtn.SetActive(true);
                    m_sUI.txtLabel.text = m_pStr.Get_InterMsg(97);
                }
                else
                {
                    m_sUI.txtInfo.color = Color.white;
                    m_sUI.txtValue.color = Color.white;

                    m_sUI.objComplete.SetActive(true);
                    m_sUI.objBtn.SetActive(false);
                }
                break;

            case EBuild_Limit_Info_Type.PRICE:
                strBuild.Length = 0;
                lLimit = m_pInfo.m_pUpgrade.alPriceRes[m_pInfo.m_nNo];

                // m_nNo is used as the EResItem value, as the price index and as an offset into
                // the messages. For example, m_nNo 2 reads alPriceRes[2] and m_alRes[2] and shows
                // message 3.
                EResItem eRes = (EResItem)m_pInfo.m_nNo;
                lNo = m_pUser.m_alRes[(int)eRes];
                m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.NORMAL, m_pRes.Get_ResIconPos(eRes));
                m_sUI.txtInfo.text = m_pStr.Get_InterMsg(1 + m_pInfo.m_nNo);
                m_sUI.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pUtil.CommaValue(lNo), m_pUtil.CommaValue(lLimit)).ToString();
                if (lNo < lLimit)
                {
                    m_sUI.txtInfo.color = Color.red;
                    m_sUI.txtValue.color = Color.red;

                    m_sUI.objComplete.SetActive(false);
                    m_sUI.objBtn.SetActive(true);
                    m_sUI.txtLabel.text = m_pStr.Get_InterMsg(98);
                }
                else
                {
                    m_sUI.txtInfo.color = Color.white;
                    m_sUI.txtValue.color = Color.white;

                    m_sUI.objComplete.SetActive(true);
                    m_sUI.objBtn.SetActive(false);
                }
                break;

            case EBuild_Limit_Info_Type.PRICE_ITEM:
                m_sUI.imgIcon.sprite = m_pRes.Get_ItemKindIcon(m_pInfo.m_pUpgrade.eIPriceItemKind, m_pInfo.m_pUpgrade.shPriceItemIdx);
                m_sUI.txtInfo.text = m_pStr.Get_BagItemName(m_pInfo.m_pUpgrade.eIPriceItemKind, m_pInfo.m_pUpgrade.shPriceItemIdx, 0);

                Bag_Item_Data pItem = m_pUser.Search_Item(m_pInfo.m_pUpgrade.eIPriceItemKind, m_pInfo.m_pUpgrade.shPriceItemIdx);
                // An item missing from the bag counts as zero, so the row shows 0 over the
                // required count in red.
                int nSearchCnt = 0;
                if (pItem != null)
                {
                    nSearchCnt = pItem.m_nCnt;
                }

                m_sUI.txtValue.text = new StringBuilder().AppendFormat("{0}/{1}", m_pUtil.CommaValue(nSearchCnt), m_pUtil.CommaValue(m_pInfo.m_pUpgrade.nPriceItemCnt)).ToString();
                if (nSearchCnt < m_pInfo.m_pUpgrade.nPriceItemCnt)
                {
                    m_sUI.txtInfo.color = Color.red;
                    m_sUI.txtValue.color = Color.red;

                    m_sUI.objComplete.SetActive(false);
                    m_sUI.objBtn.SetActive(true);
                    m_sUI.txtLabel.text = m_pStr.Get_InterMsg(98);
                }
                else
                {
                    m_sUI.txtInfo.color = Color.white;
                    m_sUI.txtValue.color = Color.white;

                    m_sUI.objComplete.SetActive(true);
                    m_sUI.objBtn.SetActive(false);
                }
                break;
        }

        // Scales the icon evenly so that its height matches the row's height. A 40-high icon in an
        // 80-high row gets a scale of 2.
        float fScale = (transform.GetComponent<RectTransform>().rect.height) / m_sUI.imgIcon.rectTransform.rect.height;
        m_sUI.imgIcon.rectTransform.localScale = new Vector3(fScale, fScale, 1f);
    }

    private void TimeCheck()
    {
        switch (m_pInfo.m_eType)
        {
            case EBuild_Limit_Info_Type.BUILD_SLOT:
                // Only slot rows change over time; the other types are fixed once Set_UI has run.
                long lTime = m_pBuild.m_pETime.Get_Time(true);
                m_sUI.txtValue.text = m_pStr.Get_Time(0, lTime);
                // For example, a building still upgrading with 0 time left meets the lTime < 1
                // test and triggers Reset_UI.
                if ((m_pBuild.m_eState != EBuildState.UPGRADE && m_pBuild.m_eState != EBuildState.REMOVE) || lTime < 1)
                {
                    m_pInter.Reset_UI();
                }
                break;
        }
    }

    /// <summary>
    /// Called by objBtn. It is only visible when the requirement is unmet, or always for slot rows.
    /// </summary>
    public void SelectBtn()
    {
        long lLimit = 0;

        switch (m_pInfo.m_eType)
        {
            case EBuild_Limit_Info_Type.BUILD_SLOT:
                // Passes the slot index itself, not the tile looked up in Set_Data.
                m_pUser.Build_Slot_End(m_pInfo.m_nNo);
                break;

            case EBuild_Limit_Info_Type.BUILD_LIMIT:
                int nBuildKind = m_pInfo.m_pUpgrade.abyBuildIdx[m_pInfo.m_nNo];
                // Passes the building kind that the row was showing.
                m_pUser.Move_Build(nBuildKind);
                break;

            case EBuild_Limit_Info_Type.PRICE:
                lLimit = 0;
                EResItem eRes = (EResItem)m_pInfo.m_nNo;
                // lLimit becomes the shortfall. If 500 is required and the player has 320, the
                // item list receives 180.
                lLimit = m_pInfo.m_pUpgrade.alPriceRes[m_pInfo.m_nNo] - m_pUser.m_alRes[(int)eRes];
                // The interface is switched first, and m_tfNowInter is read afterwards for the
                // list to fill.
                m_pInter.State_Change(EInterState.Inter_ItemList, false);
                // Indices 1 to 3 map to wood, iron and stone. Every other index, including 0,
                // opens the food list.
                switch (m_pInfo.m_nNo)
                {
                    case 1:
                        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.WOOD, lLimit);
                        break;
                    case 2:
                        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.IRON, lLimit);
                        break;
                    case 3:
                        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.STONE, lLimit);
                        break;
                    default:
                        m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, (int)EResItem.FOOD, lLimit);
                        break;
                }
                break;

            case EBuild_Limit_Info_Type.PRICE_ITEM:
                m_pInter.State_Change(EInterState.Inter_Bag, false);
                // Opens the bag on the SHOP tab and ETC sub list. It does not open at the specific
                // required item.
                m_pInter.m_tfNowInter.GetComponent<Inter_Bag>().Set_ActiveItemList(EBagTab.SHOP, EBagSub.ETC, -1, -1);
                break;
        }
    }
}

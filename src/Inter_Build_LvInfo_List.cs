/*
 * Lists a building's upgrade levels as stacked rows under a header row, with the building's name
 * and description above them. Init stores the tile and builds everything; BackCall and UI_Reset
 * rebuild it from the same tile.
 */
#region

using System.Text;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class Inter_Build_LvInfo_List : Mgr, IInterEvent
{
    #region Serialize

    #region UI

    [SerializeField] private UITItle m_pTitle;
    [SerializeField] private Text m_txtInfo;
    [SerializeField] private ScrollRect m_pScroll;

    [SerializeField] private Build_LvInfo_List_Item m_pListTitle;
    [SerializeField] private RectTransform m_rtfList;
    [SerializeField] private RectTransform m_rtfLineList;
    [SerializeField] private RectTransform m_rtfPrefab;

    #endregion

    #endregion


    #region Field

    private TileInfo m_pTile;

    #endregion


    #region IInterEvent implementation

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

    #endregion


    #region Event

    public void Init(TileInfo pInfo)
    {
        m_pTile = pInfo;
        Set_UI();
        gameObject.SetActive(true);
    }

    private void Set_UI()
    {
        m_pTitle.Set_Title(m_pTile.m_pBuild.m_pTData.strName);
        m_txtInfo.text = m_pTile.m_pBuild.m_pTData.strInfo;
        Set_List();
    }

    private void Set_List()
    {
        int nLen;
        Build_Info pBuild = m_pTile.m_pBuild;
        TBuildData pTBuild = pBuild.m_pTData;
        // Row i receives level i + 1, so an upgrade table of length 11 yields 10 rows for levels 1
        // to 10.
        nLen = pTBuild.apUpgrade.Length - 1;

        m_pUtil.Load_Prefab_List(nLen, m_rtfList, m_rtfPrefab);
        RectTransform rtfParent = m_rtfList.parent.GetComponent<RectTransform>();
        // The list's parent is sized for nLen rows with zero spacing; the list and line layers
        // then copy its size and position so all three stay aligned.
        Vector3 pDistance = m_pUtil.Set_List_Size(m_pScroll, rtfParent, m_rtfPrefab, nLen, 0, 0, false, true);

        m_rtfLineList.sizeDelta = m_rtfList.sizeDelta = rtfParent.sizeDelta;
        m_rtfLineList.anchoredPosition = m_rtfList.anchoredPosition = Vector2.zero;

        Vector3 v3Pos = new Vector3(0, 0, 0);

        for (int i = 0; i < nLen; i++)
        {
            RectTransform rtfIcon = m_rtfList.GetChild(i).GetComponent<RectTransform>();
            rtfIcon.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
            rtfIcon.anchoredPosition = v3Pos;
            rtfIcon.localScale = Vector3.one;

            rtfIcon.GetComponent<Build_LvInfo_List_Item>().Set_Data(pBuild, i + 1);

            // Rows run downward, each placed one step below the previous one.
            v3Pos -= pDistance;
        }

        // The header row receives level 0 along with the line layer.
        m_pListTitle.Set_Data(m_pTile.m_pBuild, 0, m_rtfLineList);
    }

    #endregion
}

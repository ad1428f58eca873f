/*
 * Builds the detail view of one AI battle or exploration report as a vertical stack of row
 * prefabs. Set_Data stores the report, marks it read, sets the title, builds the rows and then
 * recounts unread AI posts; BackCall and UI_Reset rebuild from the stored report. Set_UI clears
 * the old rows and places new ones from the top down, choosing title and reward rows by the
 * report's m_eWinPos, always adding a troop summary row, and adding one level row per exploration
 * entry for EXPLORE reports.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Inter_Post_Detail_Info_AI : Mgr, IInterEvent
{
    [SerializeField] private SUI    m_sUI;

    [Serializable] private struct STextInfo
    {        
        public Text     txtTitle;
        public Text     txtInfo;
    }
    [Serializable] private struct SBox
    {
        public Image        imgBox;
        public STextInfo    sInfo;
        public GameObject   objPlayBtn;
    }
    [Serializable] private struct SUI
    {
        public UITItle          pTitle;
        public SBox             sTitle;

        public ScrollRect       pScroll;
        public RectTransform    rtfList;
        public RectTransform[]  artfTitlePrefab;
        public RectTransform    rtfResPrefab;
        public RectTransform    rtfPosPrefab;
        public RectTransform    rtfCorpsPrefab;
        public RectTransform    rtfExpLVPrefab;
    }
    
    /// <summary>
    /// Set by Set_Data and read by every rebuild, so Set_UI needs it set first.
    /// </summary>
    private Post_AI     m_pPost = null;

    //  인터페이스 활성 호출 함수
    public void Set_Active() { }
    //  인터페이스 백 호출 함수
    public void BackCall()
    {
        Set_UI();
        gameObject.SetActive(true);
    }
    //  인터페이스 UI 리셋 호출 함수
    public void UI_Reset()
    { 
        Set_UI();
    }

    public void CloseBtn()
    {
        m_pInter.Back_StateChange();
    }
       
    //  패널 시작전 초기화
    public void Set_Data(Post_AI pPost)
    {
        m_pPost = pPost;
        m_pPost.m_bRead = true;
                
        m_sUI.pTitle.Set_Title(m_pStr.Get_BaseMenuTitle(2));
        
        Set_UI();

        gameObject.SetActive(true);

        // Recounts unread AI posts after this report has been flagged read.
        m_pUser.m_pPost.Check_NoneReadCnt(EPostKind.AI);
    }

    private void Set_UI()
    {
        // bWin is false for DEFENCE, and for EXPLORE at level 1; every other kind passes true to
        // the title row.
        bool bWin = m_pPost.m_eWinPos != EAtkPos.DEFENCE && !(m_pPost.m_eWinPos == EAtkPos.EXPLORE && m_pPost.m_nLV == 1);

        // fAddY is the y of the next row, starting at -5 and dropping by each row's height plus a
        // gap; its negation becomes the content height at the end. Example: a 100 high normal
        // title with its 20 gap takes fAddY from -5 to -125.
        float fAddY = -5f;

        int nIdx = m_sUI.rtfList.childCount - 1;
        for (int i = nIdx; i > -1; --i)
        {
            // All previous rows are destroyed first, so repeated rebuilds do not stack rows.
            Destroy(m_sUI.rtfList.GetChild(i).gameObject);
        }

        RectTransform rtfItem;
        Post_Detail_Info_AI_Res_ListItem script_Res;
        Post_Detail_Info_AI_Pos_ListItem script_Pos;
        Post_Detail_Info_AI_Corps_Info_ListItem script_Corps;
        Post_Detail_Info_AI_Normal_Title_ListItem script_Title;
        Post_Detail_Info_AI_Explore_Title_ListItem script_ExploreTitle;
        Post_Detail_Info_AI_Explore_LV_ListItem script_ExploreLV;

        switch (m_pPost.m_eWinPos)
        {
            case EAtkPos.EXPLORE:
                {
                    rtfItem = Instantiate(m_sUI.artfTitlePrefab[1]);
                    rtfItem.SetParent(m_sUI.rtfList.transform);
                    rtfItem.localScale = Vector3.one;

                    script_ExploreTitle = rtfItem.GetComponent<Post_Detail_Info_AI_Explore_Title_ListItem>();
                    // The coordinates are formatted as [x:y], so position 12, 34 shows as [12:34].
                    script_ExploreTitle.Set_Data(m_pPost.Get_Info(), new System.Text.StringBuilder().AppendFormat("[{0}:{1}]", m_pPost.m_nPosX, m_pPost.m_nPosY).ToString(), m_pPost.m_nExp, m_pPost.m_nLV, bWin);
                    rtfItem.anchoredPosition = new Vector2(5f, fAddY);

                    // Row heights are read right after Set_Data, so each row's size at that moment
                    // decides the spacing.
                    fAddY -= rtfItem.sizeDelta.y + 10f;

                    System.Collections.Generic.List<Post_Item> listItem = new System.Collections.Generic.List<Post_Item>();
                    // Keeps only slots with a positive index and count, scanning from the last
                    // slot down, so the reward row lists them in reverse slot order.
                    for (int i = m_pPost.m_apItem.Length - 1; i > -1; --i)
                    {
                        if (m_pPost.m_apItem[i].m_nIdx > 0 && m_pPost.m_apItem[i].m_nCnt > 0)
                        {
                            listItem.Add(m_pPost.m_apItem[i]);
                        }
                    }

                    // The reward row is added only when at least one item is kept.
                    if (listItem.Count > 0)
                    {
                        rtfItem = Instantiate(m_sUI.rtfResPrefab);
                        rtfItem.SetParent(m_sUI.rtfList.transform);
                        rtfItem.localScale = Vector3.one;
                        script_Res = rtfItem.GetComponent<Post_Detail_Info_AI_Res_ListItem>();
                        script_Res.Set_Data(listItem);
                        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                        fAddY -= rtfItem.sizeDelta.y + 5f;
                    }
                }
                break;

            default:
                {
                    rtfItem = Instantiate(m_sUI.artfTitlePrefab[0]);
                    rtfItem.SetParent(m_sUI.rtfList.transform);
                    rtfItem.localScale = Vector3.one;
                    script_Title = rtfItem.GetComponent<Post_Detail_Info_AI_Normal_Title_ListItem>();
                    // The third argument is true for kinds ordered before FIRST_CONQUERE in the
                    // enum.
                    script_Title.Set_Data(m_pPost.Get_Info(), bWin, m_pPost.m_eWinPos < EAtkPos.FIRST_CONQUERE, m_pPost.m_lWarUID, m_pPost.m_pSTime);
                    rtfItem.anchoredPosition = new Vector2(5f, fAddY);

                    // The normal title is followed by a 20 gap; the rows after it mostly use 5.
                    fAddY -= rtfItem.sizeDelta.y + 20f;

                    rtfItem = Instantiate(m_sUI.rtfPosPrefab);
                    rtfItem.SetParent(m_sUI.rtfList.transform);
                    rtfItem.localScale = Vector3.one;
                    script_Pos = rtfItem.GetComponent<Post_Detail_Info_AI_Pos_ListItem>();
                    script_Pos.Set_Data(m_pPost.m_nPosX, m_pPost.m_nPosY, m_pPost.m_nExp);
                    rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                    fAddY -= rtfItem.sizeDelta.y + 5f;

                    // FIRST_KILL reports get an extra reward row of type 0 that receives no item
                    // array, only the level.
                    if (m_pPost.m_eWinPos == EAtkPos.FIRST_KILL)
                    {
                        rtfItem = Instantiate(m_sUI.rtfResPrefab);
                        rtfItem.SetParent(m_sUI.rtfList.transform);
                        rtfItem.localScale = Vector3.one;
                        script_Res = rtfItem.GetComponent<Post_Detail_Info_AI_Res_ListItem>();
                        script_Res.Set_Data(0, null, m_pPost.m_nLV);
                        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                        fAddY -= rtfItem.sizeDelta.y + 5f;
                    }

                    // Item slots are shown in pairs (0,1), (2,3) and (4,5), one row per pair with
                    // type 1, 2 or 3, added only when either slot of the pair has a kind other
                    // than NONE; this branch reads six slots, so m_apItem must hold at least six.
                    if (m_pPost.m_apItem[0].m_eKind != EItemKind.NONE || m_pPost.m_apItem[1].m_eKind != EItemKind.NONE)
                    {
                        rtfItem = Instantiate(m_sUI.rtfResPrefab);
                        rtfItem.SetParent(m_sUI.rtfList.transform);
                        rtfItem.localScale = Vector3.one;
                        script_Res = rtfItem.GetComponent<Post_Detail_Info_AI_Res_ListItem>();
                        script_Res.Set_Data(1, m_pPost.m_apItem, m_pPost.m_nLV);
                        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                        fAddY -= rtfItem.sizeDelta.y + 5f;
                    }
                    if (m_pPost.m_apItem[2].m_eKind != EItemKind.NONE || m_pPost.m_apItem[3].m_eKind != EItemKind.NONE)
                    {
                        rtfItem = Instantiate(m_sUI.rtfResPrefab);
                        rtfItem.SetParent(m_sUI.rtfList.transform);
                        rtfItem.localScale = Vector3.one;
                        script_Res = rtfItem.GetComponent<Post_Detail_Info_AI_Res_ListItem>();
                        script_Res.Set_Data(2, m_pPost.m_apItem, m_pPost.m_nLV);
                        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                        fAddY -= rtfItem.sizeDelta.y + 5f;
                    }
                    if (m_pPost.m_apItem[4].m_eKind != EItemKind.NONE || m_pPost.m_apItem[5].m_eKind != EItemKind.NONE)
                    {
                        rtfItem = Instantiate(m_sUI.rtfResPrefab);
                        rtfItem.SetParent(m_sUI.rtfList.transform);
                        rtfItem.localScale = Vector3.one;
                        script_Res = rtfItem.GetComponent<Post_Detail_Info_AI_Res_ListItem>();
                        script_Res.Set_Data(3, m_pPost.m_apItem, m_pPost.m_nLV);
                        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                        fAddY -= rtfItem.sizeDelta.y + 5f;
                    }
                }
                break;
        }
        
        // The troop summary row follows the title and reward rows for every report kind.
        rtfItem = Instantiate(m_sUI.rtfCorpsPrefab);
        rtfItem.SetParent(m_sUI.rtfList.transform);
        rtfItem.localScale = Vector3.one;
        script_Corps = rtfItem.GetComponent<Post_Detail_Info_AI_Corps_Info_ListItem>();
        // The damage percent is damage over hp plus damage, times 100, truncated: hp 300 and
        // damage 100 give 25. When both are 0 the divisor becomes 1, so the percent is 0 instead
        // of a division by zero.
        int nTotal = m_pPost.m_nHp + m_pPost.m_nDamage;
        if (nTotal == 0)
            nTotal = 1;
        script_Corps.Set_Data(m_pPost.m_nCorpsPower, m_pPost.m_nTotalArmy, (int)(((float)m_pPost.m_nDamage / (float)nTotal) * 100), m_pPost.m_nDieArmy, m_pPost.m_nInjuryArmy);
        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
        fAddY -= rtfItem.sizeDelta.y + 15f;

        switch (m_pPost.m_eWinPos)
        {
            case EAtkPos.EXPLORE:
                {
                    int nCount = m_pPost.m_listExplore.Count;
                    // EXPLORE reports add one level row per m_listExplore entry, each given the
                    // report and that entry's index.
                    for (int i = 0; i < nCount; ++i)
                    {
                        rtfItem = Instantiate(m_sUI.rtfExpLVPrefab);
                        rtfItem.SetParent(m_sUI.rtfList.transform);
                        rtfItem.localScale = Vector3.one;
                        script_ExploreLV = rtfItem.GetComponent<Post_Detail_Info_AI_Explore_LV_ListItem>();
                        script_ExploreLV.Set_Data(m_pPost, i);
                        rtfItem.anchoredPosition = new Vector2(5f, fAddY);
                        fAddY -= rtfItem.sizeDelta.y + 10f;
                    }
                }
                break;
        }

        // The content height is the total of the stacked rows and gaps, taken as -fAddY so the
        // scroll view fits every row.
        m_sUI.rtfList.sizeDelta = new Vector2(m_sUI.rtfList.sizeDelta.x, -fAddY);
    }
}

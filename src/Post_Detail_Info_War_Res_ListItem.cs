/*
 * Lists won or lost resource amounts, one prefab row per entry of the given array. Set_Data stores
 * the side and picks the title by side. It then has Load_Prefab_List size the list and renames,
 * rescales and fills each child. Entries below 1 are hidden rather than shown as zero. For the ATK
 * side, amounts print in red with a minus sign; otherwise they print as plain numbers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// "승리자(전리품) / 패배자(손실자원)" 자원 정보.

public class Post_Detail_Info_War_Res_ListItem : Mgr
{
    #region VARIABLES

    [SerializeField] Text				m_txtTitle;		// 승리자(전리품) / 패배자(손실자원)
    [SerializeField] Transform			m_tfList;       // 부모 리스트.
    [SerializeField] RectTransform		m_rtfPrefab;	// 프리팹.

    List<Post_WarArmyInfo>              m_listArmyInfo;

    EAtkPos                             m_ePos;

    #endregion

    #region FUNCTIONS

    public void Set_Data(EAtkPos ePos, long[] alRes)
    {
        // 자원 갯수.
        int nResCnt = alRes.Length;

        m_ePos = ePos;

        // 타이틀 정보.
        m_txtTitle.text = m_pStr.Get_InterMsg((EAtkPos.ATK == m_ePos) ? 312 : 313);	// 승리자(전리품) : 패배자(손실자원)

        // 프리팹을 호출 후 리스트 업.
        m_pUtil.Load_Prefab_List(nResCnt, m_tfList.GetComponent<RectTransform>(), m_rtfPrefab);

        // Reads child nLoop directly, so the list must hold at least nResCnt children after the
        // prefab load. The array index also serves as the resource id passed to the row.
        for (int nLoop = 0; nLoop < nResCnt; nLoop++)
        {
            RectTransform     rtfChild = m_tfList.GetChild(nLoop).GetComponent<RectTransform>();
            rtfChild.name   = new StringBuilder(string.Empty).AppendFormat("Item_{0}", nLoop).ToString();
            // Resets the scale to one on every row, reused ones included.
            rtfChild.localScale = Vector3.one;

            // Hidden rows are still renamed and kept in place, so each child index stays equal to
            // its resource index.
            if (alRes[nLoop] < 1)
            {
                // 자원이 0일 경우 보여지지 않게 수정.
                rtfChild.gameObject.SetActive(false);
            }
            else
            {
                rtfChild.gameObject.SetActive(true);

                // Example: 1500 on the ATK side prints as a red "-" followed by CommaValue(1500).
                // On the other side it prints as CommaValue(1500) alone.
                if (EAtkPos.ATK == m_ePos)
                {
                    // 붉은 색 표시
                    rtfChild.GetComponent<Post_Detail_Info_List_Item>().Set_Data(
                                                    EItemKind.RESITEM,
                                                    nLoop,
                                                    0,
                                                    new StringBuilder().AppendFormat("<color=#ff0000>-{0}</color>",
                                                                                     m_pUtil.CommaValue(alRes[nLoop])).ToString());
                }
                else
                {
                    rtfChild.GetComponent<Post_Detail_Info_List_Item>().Set_Data(
                                                    EItemKind.RESITEM,
                                                    nLoop,
                                                    0,
                                                    m_pUtil.CommaValue(alRes[nLoop]));
                }
            }
        }
    }
    #endregion
}

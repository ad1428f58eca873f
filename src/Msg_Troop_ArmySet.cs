/*
 * Runs the popup for choosing an army type and level for a troop. Set_Active works out which army
 * types the troop may use, picks the first usable one and builds a horizontal list with one item
 * per level. The scroll component owns the current position. Update copies its index into
 * m_nSelectLV and calls Set_UI whenever the two differ. Buttons and Select_Army change the type or
 * request a new position through Select_Pos, which clamps the index. Every user button first
 * passes a step code to the tutorial check and does nothing when that check returns false.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Msg_Troop_ArmySet : Mgr, IMsgEvent
{
  [System.Serializable]
  private struct SUI
  {
    public UITItle pTitle;
    public Text txtSkillName;
    public Text txtSkillInfo;
    public GameObject[] aobjInfoActive;
    public Text txtLimitInfo;
    public Text[] atxtStatName;
    public Text[] atxtStatValue;
    public Image[] aimgArmyBtn;
    public Text[] aimgArmyBtnLabel;
    public IdxScrollMoveEvent pScrollEvent;
    public Text txtArmyName;
    public Text txtArmyCnt;
    public GameObject[] aobjWayBtn;
    public Transform tfSelectPosList;
    public Sprite[] asprBtn;
    public GameObject[] aobjTutoEff;
  }

  [SerializeField] private SUI m_sUI;
  [SerializeField] private RectTransform m_rtfList;
  [SerializeField] private RectTransform m_rtfPrefab;

  private TroopData m_pTroop;
  private General m_pGen;
  public EArmyType m_eSelectArmy;
  /// <summary>
  /// Index into the selected type's level list, offset by one: level index 0 reads data entry 1.
  /// </summary>
  private int m_nSelectLV = 0;
  /// <summary>
  /// Usable flag per army type, indexed by the enum's int value.
  /// </summary>
  private bool[] m_bUseArmy = new bool[5];

  public void Set_Active(int nMsgNo, object[] aobjValue)
  {
    m_pTroop = (TroopData)aobjValue[0];
    EAtkType eAtkType = (EAtkType)aobjValue[1];

    // When the troop's general is found, that general's army checks decide the flags; otherwise
    // the attack type decides them.
    m_pGen = m_pUser.Search_Gen(m_pTroop.m_lGenUID);

    UtilClass.Initialize(m_bUseArmy);

    // Stays the selection if no type turns out usable in the loop below.
    m_eSelectArmy = EArmyType.NEAR_ARMY;
    if (m_pGen != null)
    {
      for (EArmyType e = EArmyType.NEAR_ARMY; (int)e < 5; e++)
      {
        m_bUseArmy[(int)e] = m_pGen.m_pTGen.Check_Army(e);
      }
    }
    else
    {
      switch (eAtkType)
      {
        case EAtkType.NEAR:
          for (EArmyType e = EArmyType.NEAR_ARMY; (int)e < 5; e++)
          {
            m_bUseArmy[(int)e] = (m_pMula.Get_TroopStat(1, e, 1) > 0);
          }
          break;

        case EAtkType.FAR:
          for (EArmyType e = EArmyType.NEAR_ARMY; (int)e < 5; e++)
          {
            m_bUseArmy[(int)e] = (m_pMula.Get_TroopStat(3, e, 1) > 0);
          }
          break;

        case EAtkType.ALL:
          for (EArmyType e = EArmyType.NEAR_ARMY; (int)e < 5; e++)
          {
            m_bUseArmy[(int)e] = true;
          }
          break;
      }
    }

    // Selects the lowest usable type, so the list below always opens on an allowed type when one
    // exists.
    for (EArmyType e = EArmyType.NEAR_ARMY; (int)e < 5; e++)
    {
      if (m_bUseArmy[(int)e])
      {
        m_eSelectArmy = e;
        break;
      }
    }

    Set_List();

    // Direct selection of level 0 fills the panel now rather than waiting for Update to notice a
    // change.
    Select_Pos(0, true);

    // 튜토리얼 체크
    m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_ARMY_SET, 0, true);

    gameObject.SetActive(true);
  }

  private void Set_List()
  {
    TArmyData[] apTArmy = m_pTool.m_apArmy[(int)m_eSelectArmy];
    // Entry 0 of each type's data array is skipped, so 5 entries give 4 list items.
    int nItem = m_pTool.m_apArmy[(int)m_eSelectArmy].Length - 1;
    m_pUtil.Load_Prefab_List(nItem, m_rtfList, m_rtfPrefab);
    Vector2 vSize = m_sUI.pScrollEvent.Get_OneSize();
    // Items step along x by one item width.
    Vector3 vDisY = new Vector3(vSize.x, 0f, 0f);
    m_rtfList.sizeDelta = new Vector2(vSize.x * nItem,
                                      m_rtfList.sizeDelta.y);
    // Centres the row: with item width 200 and 4 items, the list is 800 wide, the first anchor is
    // -300 and the rest are -100, 100 and 300.
    Vector3 vAnc = new Vector3(-(m_rtfList.sizeDelta.x - vSize.x) * 0.5f, 0f, 0f);
    for (int i = 0; i < nItem; i++)
    {
      RectTransform rtf = m_rtfList.GetChild(i).GetComponent<RectTransform>();
      rtf.name = new StringBuilder(string.Empty).AppendFormat("Item_{0}", i).ToString();
      rtf.anchoredPosition = vAnc;
      rtf.localScale = Vector3.one;

      ArmyIllust_Item_List pItem = rtf.GetComponent<ArmyIllust_Item_List>();
      pItem.Set_Img(apTArmy[i + 1].byImgIdx);
      pItem.Set_Select(m_nSelectLV == i, true, false);

      vAnc += vDisY;
    }
    m_sUI.pScrollEvent.SizeReset();
  }

  private void Set_UI()
  {
    m_sUI.pTitle.Set_Title(m_pStr.Get_InterMsg(280));

    // The left arrow hides at level 0. The right arrow hides at the last level, Length - 2, which
    // matches the clamp in Select_Pos.
    m_sUI.aobjWayBtn[0].SetActive(!(m_nSelectLV == 0));
    m_sUI.aobjWayBtn[1].SetActive(m_nSelectLV < m_pTool.m_apArmy[(int)m_eSelectArmy].Length - 2);

    for (int i = m_sUI.tfSelectPosList.childCount - 1; i > -1; i--)
    {
      Image img = m_sUI.tfSelectPosList.GetChild(i).GetComponent<Image>();
      img.color = i == m_nSelectLV ? Color.green : Color.white;
    }

    // nArmy + 1 below equals the selected type's int value.
    int nArmy = (int)m_eSelectArmy - 1;
    TArmyData pTArmy = m_pTool.m_apArmy[(int)m_eSelectArmy][m_nSelectLV + 1];
    m_sUI.txtArmyName.text = new StringBuilder().AppendFormat("Lv. {0} {1}",
                                                                     m_nSelectLV + 1,
                                                                     pTArmy.strName)
                                                              .ToString();
    m_sUI.txtArmyCnt.text = m_pUtil.CommaValue(m_pUser.m_apArmyCnt[nArmy + 1][m_nSelectLV + 1].m_lTotalCnt);
    m_sUI.txtSkillName.text = pTArmy.pTSkill.strName;
    m_sUI.txtSkillInfo.text = pTArmy.pTSkill.Get_Info(1);
    int nBuildLv = m_pUser.Get_PossessBuildLV(4);
    // When the owned level of building 4 is below the army's required level, the panel shows the
    // limit text instead of the stats.
    if (nBuildLv < pTArmy.byLimitBuildLV)
    {
      m_sUI.aobjInfoActive[0].SetActive(true);
      m_sUI.aobjInfoActive[1].SetActive(false);

      m_sUI.txtLimitInfo.text = new StringBuilder().AppendFormat(m_pStr.Get_InterMsg(147),
                                                                 m_pTool.m_apBuild[4].strName,
                                                                 pTArmy.byLimitBuildLV)
                                                   .ToString();
    }
    else
    {
      m_sUI.aobjInfoActive[0].SetActive(false);
      m_sUI.aobjInfoActive[1].SetActive(true);

      // Get_StatValue fills this array. Stats 1 to 8 go into text slots 0 to 7.
      long[] alValue = new long[3];
      for (int i = 1; i < 9; i++)
      {
        int nIdx = i - 1;

        m_sUI.atxtStatName[nIdx].text = m_pStr.Troop_StatName(i);

        pTArmy.Get_StatValue(i, alValue, true);

        // When the third value is positive, it is shown in green after the second; otherwise only
        // the second value is shown.
        if (alValue[2] > 0)
        {
          m_sUI.atxtStatValue[nIdx].text = new StringBuilder().AppendFormat("{0}<color=#00ff00> + {1}</color>", alValue[1], alValue[2]).ToString();
        }
        else
        {
          m_sUI.atxtStatValue[nIdx].text = new StringBuilder().Append(alValue[1]).ToString();
        }
      }
    }
    // Index 0 of the usable flags has no button; type i uses button i - 1. Sprite 0 marks an
    // unusable type, 1 a usable one, and 2 the usable type that is selected.
    for (int i = m_bUseArmy.Length - 1; i > 0; i--)
    {
      int nIdx = i - 1;

      m_sUI.aimgArmyBtn[nIdx].GetComponent<Button>().enabled = m_bUseArmy[i];
      m_sUI.aimgArmyBtn[nIdx].sprite = m_sUI.asprBtn[m_bUseArmy[i] ? ((int)m_eSelectArmy == i ? 2 : 1)
                                                                        : 0];

      m_sUI.aimgArmyBtnLabel[nIdx].text = m_pStr.Get_InterMsg(18 + i);
    }

    // During the tutorial, exactly one of the two effects is on, depending on whether NEAR_ARMY is
    // selected.
    m_sUI.aobjTutoEff[0].SetActive(m_pUser.m_pTuto.m_bISTuto && m_eSelectArmy != EArmyType.NEAR_ARMY);
    m_sUI.aobjTutoEff[1].SetActive(m_pUser.m_pTuto.m_bISTuto && m_eSelectArmy == EArmyType.NEAR_ARMY);
    // Refreshes the highlight on the same number of items that Set_List created.
    for (int i = m_pTool.m_apArmy[(int)m_eSelectArmy].Length - 1, j = 0; j < i; j++)
    {
      RectTransform rtf = m_rtfList.GetChild(j).GetComponent<RectTransform>();
      rtf.GetComponent<ArmyIllust_Item_List>().Set_Select(m_nSelectLV == j, true, false);
    }
  }

  /// <summary>
  /// Polls the scroll index each frame. Swipes and non-direct Select_Pos calls reach the UI only
  /// through this poll.
  /// </summary>
  private void Update()
  {
    if (m_nSelectLV != m_sUI.pScrollEvent.Get_NowIdx())
    {
      m_nSelectLV = m_sUI.pScrollEvent.Get_NowIdx();
      Set_UI();
    }
  }

  public void YesBtn()
  {
    // 튜토리얼 체크
    if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_ARMY_SET, 1, true)) { return; }

    m_pMsg.YesBtn();
  }

  public void NoBtn()
  {
    // 튜토리얼 체크
    if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_ARMY_SET, 2, true)) { return; }

    m_pMsg.NoBtn();
  }

  /// <summary>
  /// nKind is cast straight to the army type. The list is rebuilt for that type and reset to level
  /// 0.
  /// </summary>
  public void Select_Army(int nKind)
  {
    // 튜토리얼 체크
    if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_ARMY_SET, 10 + nKind, true)) { return; }

    m_eSelectArmy = (EArmyType)nKind;

    Set_List();

    Select_Pos(0, true);
  }

  public void Move_ArmyPos(int nLv)
  {
    Select_Pos(nLv, false);
  }

  /// <summary>
  /// Clamps nIdx to 0 through the last level. When bDirect is false, only the scroll is moved, and
  /// Update later picks up the new index.
  /// </summary>
  private void Select_Pos(int nIdx, bool bDirect)
  {
    int nMaxLV = m_pTool.m_apArmy[(int)m_eSelectArmy].Length - 2;

    if (nIdx < 0)
    {
      nIdx = 0;
    }

    if (nIdx > nMaxLV)
    {
      nIdx = nMaxLV;
    }

    m_sUI.pScrollEvent.Select_Pos(nIdx, bDirect);

    if (bDirect)
    {
      m_nSelectLV = nIdx;
      Set_UI();
    }
  }

  public void LeftBtn()
  {
    // 튜토리얼 체크
    if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_ARMY_SET, 3, true)) { return; }

    Select_Pos(m_nSelectLV - 1, false);
  }

  public void RightBtn()
  {
    // 튜토리얼 체크
    if (!m_pUser.m_pTuto.Click_Check(ETuto_Check.TROOP_ARMY_SET, 4, true)) { return; }

    Select_Pos(m_nSelectLV + 1, false);
  }
}

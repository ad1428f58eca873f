/*
 * Shows a scouted corps: the owner name, a 12-slot formation grid of troops and, when a slot is
 * picked, that troop's general. Two panels, sNone and sSelect, carry the same grid and are filled
 * in step. Set_UI fills both grids once, and Set_Select then shows one panel and marks the picked
 * slot. Set_Data must run first, because m_pTFm and the other methods read the corps it stores.
 * The scout level and the target-user flag decide how much is revealed: army icons, exact or
 * ranged counts, whether slots can be picked, and whether general stats show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;




public class Post_Detail_Info_Scout_Corps_ListItem : Mgr
{
    [System.Serializable] private struct SGenInfo
    {
        public GenCard              pCard;
        public SGenName             sName;
        public SGenStat[]           asStat;
    }

    [System.Serializable] private struct SGenName
    {
        public Text         txtName;
        public Transform    tfStar;
    }

    [System.Serializable] private struct SGenStat
    {
        public Text         txtStatLabel;
        public Text         txtStatValue;
        public GageColor    pGage;
    }

    [System.Serializable] private struct SNone
    {
        public GameObject   objActive;
        public Text         txtFormation;
        public STroop[]     asTroop;
    }

    [System.Serializable] private struct SSelect
    {
        public GameObject   objActive;
        public Text         txtFormation;
        public STroop[]     asTroop;
        public SGenInfo     sGen;
    }

    [System.Serializable] private struct STroop
    {
        public Image        imgBg;
        public Image        imgSetArmy;
        public Text         txtArmy;
        public Text         txtCnt;
    }

    [System.Serializable] private struct SUI
    {
        public Text         txtTitle;
        public Text         txtUserName;
        public SNone        sNone;
        public SSelect      sSelect;
        public Sprite[]     aspTroopBg;
    }
    [SerializeField] private SUI m_sUI;




    private     Post_Scout_Corps    m_pCorps;
    private     int m_nScoutLV;
    /// <summary>
    /// The grid slot index, 0 to 11, whose general is shown, or -1 for none, in which case the
    /// sNone panel is active.
    /// </summary>
    private     int m_nSelectPos;
    /// <summary>
    /// When set, troop counts are never shown, and picking a slot needs scout level 19 instead of
    /// 23.
    /// </summary>
    private     bool    m_bTarUser;




    /// <summary>
    /// The formation table entry for the corps' formation index. Its aeAtkType[i] is 0 for each
    /// grid slot the formation does not use.
    /// </summary>
    private TFormationData  m_pTFm  { get { return m_pTool.m_apFormation[(int)m_pCorps.m_byFormation]; } }




    public void Set_Data( int nScoutLV, bool bTarUser, Post_Scout_Corps pCorps )
    {
        m_nScoutLV  = nScoutLV;
        m_pCorps    = pCorps;

        // A negative formation index is reset to 0 before Set_UI reads m_pTFm, which would
        // otherwise index the table with it.
        if( m_pCorps.m_byFormation < 0 )
            m_pCorps.m_byFormation  = 0;

        m_bTarUser  = bTarUser;

        Set_UI();
        // Passing -1 always ends with no slot picked. GenInfoBtn toggles to -1 whether the
        // previous pick was -1 or a slot, and Set_Select then shows the sNone panel.
        GenInfoBtn( -1 );
    }




    /// <summary>
    /// Fills both grids one slot at a time, along with the formation caption. j counts the slots
    /// that end up with a visible army, and if none do, the caption turns into a no-troops message.
    /// </summary>
    private void Set_UI()
    {
        m_sUI.txtTitle.text     = m_pStr.Get_InterMsg( 186 );
        m_sUI.txtUserName.text  = m_pCorps.m_strName;

        long[]  alRange     = new long[2];

        int     nCorpsCnt   = 0;
        int     i;
        int     j           = 0;
        int     nDummyCode  = 0;

        Sprite  sprBg;
        Material    matGray;

        Post_Scout_Troop        pTroop;
        EArmyType               eArmy;

        // m_apTroop holds troops only for used slots, in slot order. nDummyCode advances once per
        // used slot, so the third used slot reads m_apTroop[2] whatever its grid position.
        for( i = 0; i < 12; i ++ )
        {
            if( m_pTFm.aeAtkType[i] == 0 )
            {
                // Unused slots get background 0 with the gray material, and their icon, count box
                // and army text are hidden.
                sprBg               = m_sUI.aspTroopBg[0];
                m_sUI.sSelect.asTroop[i].imgBg.sprite   = sprBg;
                m_sUI.sNone.asTroop[i].imgBg.sprite     = sprBg;
                matGray             = m_pRes.m_matGray;
                m_sUI.sNone.asTroop[i].imgBg.material   = matGray;
                m_sUI.sSelect.asTroop[i].imgBg.material = matGray;

                m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                m_sUI.sSelect.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                m_sUI.sSelect.asTroop[i].txtArmy.gameObject.SetActive( false );
                m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                m_sUI.sNone.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                m_sUI.sNone.asTroop[i].txtArmy.gameObject.SetActive( false );
            }
            else
            {
                pTroop      = m_pCorps.m_apTroop[nDummyCode];
                eArmy       = pTroop.m_eArmy;
                nDummyCode  ++;

                // For a positive attack type this is 2 or 3, so the fold below always yields 0
                // here. Index 1 is left for the picked slot in Set_Select.
                nCorpsCnt   = 2 + (((int)m_pTFm.aeAtkType[i] - 1) % 2);

                if( nCorpsCnt >= 2 )
                    nCorpsCnt   = 0;

                sprBg               = m_sUI.aspTroopBg[nCorpsCnt];
                m_sUI.sSelect.asTroop[i].imgBg.sprite   = sprBg;
                m_sUI.sNone.asTroop[i].imgBg.sprite     = sprBg;
                // Clears any gray material left on this slot from an earlier fill.
                m_sUI.sNone.asTroop[i].imgBg.material   = null;
                m_sUI.sSelect.asTroop[i].imgBg.material = null;

                // For the target user the count box is hidden. Above scout level 9 the army icon
                // is shown at its native size; otherwise only the army text is shown.
                if( m_bTarUser )
                {
                    m_sUI.sSelect.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                    m_sUI.sNone.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );

                    if( eArmy == EArmyType.NONE )
                    {
                        m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                        m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                    }
                    else if( m_nScoutLV > 9 )
                    {
                        m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( true );
                        m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( true );

                        m_sUI.sSelect.asTroop[i].txtArmy.gameObject.SetActive( false );
                        m_sUI.sNone.asTroop[i].txtArmy.gameObject.SetActive( false );

                        Sprite  sprIcon = m_pRes.Get_Icon( EIcon.NORMAL, 29 + (int)eArmy );
                        m_sUI.sNone.asTroop[i].imgSetArmy.sprite    = sprIcon;
                        m_sUI.sSelect.asTroop[i].imgSetArmy.sprite  = sprIcon;
                        m_sUI.sSelect.asTroop[i].imgSetArmy.SetNativeSize();
                        m_sUI.sNone.asTroop[i].imgSetArmy.SetNativeSize();
                    }
                    else
                    {
                        m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                        m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( false );

                        m_sUI.sSelect.asTroop[i].txtArmy.gameObject.SetActive( true );
                        m_sUI.sNone.asTroop[i].txtArmy.gameObject.SetActive( true );
                    }
                }
                else
                {
                    // Otherwise the army text is hidden. A slot with no army or with a count below
                    // 1 is emptied and skipped, so it is not counted in j.
                    m_sUI.sSelect.asTroop[i].txtArmy.gameObject.SetActive( false );
                    m_sUI.sNone.asTroop[i].txtArmy.gameObject.SetActive( false );

                    if( eArmy == EArmyType.NONE || pTroop.m_lCnt < 1 )
                    {
                        m_sUI.sSelect.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                        m_sUI.sNone.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                        m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                        m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( false );

                        continue;
                    }

                    m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( true );
                    m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( true );

                    Sprite  sprIcon = m_pRes.Get_Icon( EIcon.NORMAL, 29 + (int)eArmy );
                    m_sUI.sNone.asTroop[i].imgSetArmy.sprite    = sprIcon;
                    m_sUI.sSelect.asTroop[i].imgSetArmy.sprite  = sprIcon;
                    m_sUI.sSelect.asTroop[i].imgSetArmy.SetNativeSize();
                    m_sUI.sNone.asTroop[i].imgSetArmy.SetNativeSize();

                    m_sUI.sSelect.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( true );
                    m_sUI.sNone.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( true );

                    // Above scout level 24 the exact count is shown; otherwise it is a range from
                    // Set_ValueSection, written as x{low}~{high}.
                    if( m_nScoutLV > 24 )
                    {
                        string  strCnt  = new StringBuilder().AppendFormat( "x{0}", m_pUtil.Get_NumUnit( pTroop.m_lCnt ) ).ToString();
                        m_sUI.sNone.asTroop[i].txtCnt.text  = strCnt;
                        m_sUI.sSelect.asTroop[i].txtCnt.text    = strCnt;
                    }
                    else
                    {
                        m_pMula.Set_ValueSection( alRange, pTroop.m_lCnt );
                        string  strCnt  = new StringBuilder().AppendFormat( "x{0}~{1}", m_pUtil.Get_NumUnit( alRange[0] ), m_pUtil.Get_NumUnit( alRange[1] ) ).ToString();
                        m_sUI.sNone.asTroop[i].txtCnt.text  = strCnt;
                        m_sUI.sSelect.asTroop[i].txtCnt.text    = strCnt;
                    }
                }

                // This is only reached with NONE on the target-user path, where the army text may
                // still be showing, and it hides that text along with the rest.
                if( pTroop.m_eArmy == EArmyType.NONE )
                {
                    m_sUI.sSelect.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                    m_sUI.sSelect.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                    m_sUI.sSelect.asTroop[i].txtArmy.gameObject.SetActive( false );
                    m_sUI.sNone.asTroop[i].imgSetArmy.gameObject.SetActive( false );
                    m_sUI.sNone.asTroop[i].txtCnt.transform.parent.gameObject.SetActive( false );
                    m_sUI.sNone.asTroop[i].txtArmy.gameObject.SetActive( false );
                }

                if( pTroop.m_eArmy != EArmyType.NONE )
                    j ++;
            }
        }


        // With no visible army, the sNone caption becomes message 230 plus center message 42,
        // moves 70 units down, is scaled to 1.3, and the TroopList child is hidden. The sSelect
        // caption is left unchanged.
        if( j == 0 )
        {
            m_sUI.sNone.txtFormation.text   = new StringBuilder().AppendFormat( "{0} {1}", m_pStr.Get_InterMsg( 230 ), m_pStr.Get_CenterMsg( 42 ) ).ToString();
            m_sUI.sNone.txtFormation.transform.position = new Vector3( m_sUI.sNone.txtFormation.transform.position.x, m_sUI.sNone.txtFormation.transform.position.y - 70, m_sUI.sNone.txtFormation.transform.position.z );
            m_sUI.sNone.txtFormation.transform.localScale = Vector3.one * 1.3f;
            m_sUI.sNone.objActive.transform.FindChild( "TroopList" ).gameObject.SetActive( false );

            return;
        }
        else
        {
            string  strName     = m_pTFm.strName;
            m_sUI.sNone.txtFormation.text   = strName;
            m_sUI.sSelect.txtFormation.text = strName;
        }
    }




    /// <summary>
    /// Shows the sNone panel when nothing is picked. Otherwise it shows sSelect, redraws the grid
    /// backgrounds with the picked slot on background 1, and fills the general card from the picked
    /// troop.
    /// </summary>
    private void Set_Select()
    {
        if( m_nSelectPos == -1 )
        {
            m_sUI.sSelect.objActive.SetActive( false );
            m_sUI.sNone.objActive.SetActive( true );
            return;
        }


        m_sUI.sSelect.objActive.SetActive( true );
        m_sUI.sNone.objActive.SetActive( false );

        Post_Scout_Troop    pTroop  = null;
        int i;
        int nCorpsCnt   = 0;
        int j           = 0;

        // j counts used slots the same way nDummyCode does in Set_UI, so m_apTroop[j] is the troop
        // of the picked grid slot. Unused slots keep the gray background from Set_UI.
        for( i = 0; i < 12; i ++ )
        {
            if( m_pTFm.aeAtkType[i] == 0 )
                continue;

            nCorpsCnt   = 2 + (((int)m_pTFm.aeAtkType[i] - 1) % 2);

            if( m_nSelectPos == i )
            {
                pTroop      = m_pCorps.m_apTroop[j];
                // A value of 1 survives the fold to 0 below, which only touches values of 2 or
                // more.
                nCorpsCnt   = 1;

            }

            j   ++;

            if( nCorpsCnt >= 2 )
                nCorpsCnt   = 0;

            m_sUI.sSelect.asTroop[i].imgBg.sprite   = m_sUI.sNone.asTroop[i].imgBg.sprite = m_sUI.aspTroopBg[nCorpsCnt];
            m_sUI.sSelect.asTroop[i].imgBg.material = m_sUI.sNone.asTroop[i].imgBg.material = null;
        }

        /////
        // GEN
        /////
        Post_Scout_Gen  pGen    = pTroop.m_pGen;

        // The card is filled from the general's index, level and upgrade count before its m_nLV is
        // checked below.
        m_sUI.sSelect.sGen.pCard.Set_GanData( (int)pGen.m_shIdx, (int)pGen.m_shLV, (int)pGen.m_byUpCnt, false, null, 28, true, true );

        // 아직 등록되지 않은 슬롯
        if( m_sUI.sSelect.sGen.pCard.m_nLV == 0 )
        {
            // The empty card shows edge sprite 0 and hides every card child after the first. The
            // name shows the troop's army type through message army + 18, or "-" when there is no
            // army.
            m_sUI.sSelect.sGen.pCard.SetGenIllust( m_pRes.m_asprGenEdge[0] );

            for( i = 1; i < m_sUI.sSelect.sGen.pCard.transform.childCount; i ++ )
                m_sUI.sSelect.sGen.pCard.transform.GetChild( i ).gameObject.SetActive( false );


            // PROFESSION
            if( pTroop.m_eArmy != EArmyType.NONE )
                m_sUI.sSelect.sGen.sName.txtName.text   = m_pStr.Get_InterMsg( (int)pTroop.m_eArmy + 18 );
            else
                m_sUI.sSelect.sGen.sName.txtName.text   = "-";


            // STAR
            pGen.Set_StarUI_DeleteAll( m_sUI.sSelect.sGen.sName.tfStar );


            // STAT
            for( i = 0; i < 3; i ++ )
            {
                // The stat labels are messages 23, 24 and 25, so asStat needs at least 3 entries.
                m_sUI.sSelect.sGen.asStat[i].txtStatLabel.text  = m_pStr.Get_InterMsg( 23 + i );
                m_sUI.sSelect.sGen.asStat[i].txtStatValue.text  = "-";
                m_sUI.sSelect.sGen.asStat[i].pGage.gameObject.SetActive( false );
            }
        }
        else
        {
            // The card children hidden for an empty slot are turned back on by name, with Lock
            // hidden, because the same card is reused across picks.
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Grade"       ).gameObject.SetActive( true );
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Lv_Value"    ).gameObject.SetActive( true );
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Strength"    ).gameObject.SetActive( true );
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Leadership"  ).gameObject.SetActive( true );
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Intellect"   ).gameObject.SetActive( true );
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Name"        ).gameObject.SetActive( true );
            m_sUI.sSelect.sGen.pCard.transform.FindChild( "Lock"        ).gameObject.SetActive( false );


            // NAME
            m_sUI.sSelect.sGen.sName.txtName.text       = pGen.m_pTGen.strName;


            // STAR
            pGen.Set_StarUI( m_sUI.sSelect.sGen.sName.tfStar );
            // Stars are drawn both beside the name and on the card's Grade child.
            pGen.Set_StarUI( m_sUI.sSelect.sGen.pCard.transform.FindChild( "Grade" ) );


            // STAT
            if( m_nScoutLV < 30 )
            {
                // Below scout level 30 the stats are masked as "???", their gauges are hidden, and
                // the card's own stats are hidden too.
                for( i = 0; i < 3; i ++ )
                {
                    m_sUI.sSelect.sGen.asStat[i].txtStatLabel.text  = m_pStr.Get_InterMsg( 23 + i );
                    m_sUI.sSelect.sGen.asStat[i].txtStatValue.text  = "???";
                    m_sUI.sSelect.sGen.asStat[i].pGage.gameObject.SetActive( false );
                }

                m_sUI.sSelect.sGen.pCard.SetStatHide();
            }
            else
            {
                for( i = 0; i < 3; i ++ )
                {
                    m_sUI.sSelect.sGen.asStat[i].txtStatLabel.text  = m_pStr.Get_InterMsg( 23 + i );
                    m_sUI.sSelect.sGen.asStat[i].txtStatValue.text  = new StringBuilder().Append( pGen.m_ashStat[i] ).ToString();
                    m_sUI.sSelect.sGen.asStat[i].pGage.gameObject.SetActive( true );
                    // Each gauge is drawn against m_pRes.m_nGenGageMax as its full value.
                    m_sUI.sSelect.sGen.asStat[i].pGage.Set_Gage( pGen.m_ashStat[i], m_pRes.m_nGenGageMax );
                }
            }
        }
    }




    /// <summary>
    /// Handles a press on grid slot nPos, 0 to 11, or -1 to clear. Below the required scout level,
    /// 19 for the target user and 23 otherwise, a real press shows center message 72 and becomes
    /// -1. Pressing an unused slot also clears. Pressing the picked slot again toggles it off, so
    /// with slot 4 picked, pressing 4 gives -1.
    /// </summary>
    public void GenInfoBtn( int nPos )
    {
        if( m_bTarUser )
        {
            if( m_nScoutLV < 19 )
            {
                if( nPos != -1 )
                    m_pMsg.Set_CenterMsg( m_pStr.Get_CenterMsg(72) );

                nPos    = -1;
            }
        }
        else
        {
            if( m_nScoutLV < 23 )
            {
                if( nPos != -1 )
                    m_pMsg.Set_CenterMsg( m_pStr.Get_CenterMsg(72) );

                nPos    = -1;
            }
        }


        if( nPos > -1 && m_pTFm.aeAtkType[nPos] == 0 )
            nPos    = -1;


        m_nSelectPos    = ((m_nSelectPos == nPos) ? -1 : nPos );

        Set_Select();
    }
}

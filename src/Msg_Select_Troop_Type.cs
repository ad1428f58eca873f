/*
 * Shows a popup that works out which army classes a troop may use, darkens the buttons of the
 * other classes, and then checks the class the player picks. Set_Active must run first: it reads
 * the troop and attack type, resolves m_eGeneralTroop from the troop's general (or ALL when there
 * is none), and narrows it for FAR attacks using two user effect values. Set_UI and
 * CheckCorrectType both read that one field. Each Select_ method stores a class and validates it.
 * A valid pick goes to m_pMsg.YesBtn; an invalid one shows a center message and leaves the popup
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Select_Troop_Type :  Mgr, IMsgEvent
{
    [SerializeField] private SUI                m_sUI;

    /// <summary>
    /// Written by the Select_ methods and read only by CheckCorrectType, so it holds the most
    /// recent pick.
    /// </summary>
    public EArmyType                            m_eSelectArmy;
    private TroopData                           m_pTroop;
    private General                             m_pGen;
    private EGeneralTroop                       m_eGeneralTroop;
    /// <summary>
    /// Taken from aobjValue[1] and used in both branches, not only when there is no general. Only
    /// FAR changes the resolved class.
    /// </summary>
    private EAtkType                            m_eAtkType_NoGen;

    /// <summary>
    /// aobjValue[0] must be a TroopData and aobjValue[1] a boxed EAtkType, or the casts throw. The
    /// class resolved here decides both the darkened buttons and the later validation.
    /// </summary>
    public void /*IMsgEvent.*/Set_Active(int nMsgNo, object[] aobjValue)
    {
        m_pTroop       = (TroopData) aobjValue[0];
        m_eAtkType_NoGen = (EAtkType) aobjValue[1];

        // A null result means the troop has no general, and all four classes start out allowed.
        m_pGen         = m_pUser.Search_Gen(m_pTroop.m_lGenUID);
        if(m_pGen == null)
        {
            //보유 장수가 없음
            m_eGeneralTroop = EGeneralTroop.ALL;
            //원거리 및 제압으로 출진
            if(m_eAtkType_NoGen == EAtkType.FAR)
            {
                //근접궁병원거리 클래스
                long[] alEffVal_1 = new long[5];
                // The call fills a five-element array. Only element 1 is read here, and the code
                // treats it only as zero or above zero.
                m_pMula.Get_UserInfoEffValue(EUserValue.NEAR_ARMY_FAR_ATK, alEffVal_1);
                //기병궁병원거리 클래스
                long[] alEffVal_2 = new long[5];
                m_pMula.Get_UserInfoEffValue(EUserValue.CAVALRY_FAR_ATK, alEffVal_2);
                // The class narrows only when exactly one of the two values is above zero. For
                // example, values 3 and 0 give NEAR_ARCHER_WIZARD, and Set_UI then darkens only
                // CAVALRY. Two zeros, or two non-zero values, leave ALL, which no switch below
                // handles, so nothing is darkened and any pick passes.
                if(alEffVal_1[1] > 0 && alEffVal_2[1] == 0)
                {
                    //근접궁병으로 출진
                    m_eGeneralTroop = EGeneralTroop.NEAR_ARCHER_WIZARD;
                }
                else if(alEffVal_1[1] == 0 && alEffVal_2[1] > 0)
                {
                    //기병궁병으로 출진
                    m_eGeneralTroop = EGeneralTroop.CAVALRY_ARCHER_WIZARD;
                }
            }
        }
        else
        {
            //보유 장수가 있음
            m_eGeneralTroop = m_pGen.m_pTGen.eGenTroop;
            //원거리 및 제압으로 출진
            if(m_eAtkType_NoGen == EAtkType.FAR)
            {
                //근접궁병원거리 클래스
                long[] alEffVal_1 = new long[5];
                m_pMula.Get_UserInfoEffValue(EUserValue.NEAR_ARMY_FAR_ATK, alEffVal_1);
                //기병궁병원거리 클래스
                long[] alEffVal_2 = new long[5];
                m_pMula.Get_UserInfoEffValue(EUserValue.CAVALRY_FAR_ATK, alEffVal_2);

                // For FAR attacks, a general's mixed class drops its melee or cavalry half when
                // that half's effect value is zero. For example, CAVALRY_ARCHER with alEffVal_2[1]
                // == 0 becomes ARCHER. Classes with no case here stay as they are.
                switch(m_eGeneralTroop)
                {
                    case EGeneralTroop.NEAR_ARCHER:
                    {
                        if(alEffVal_1[1] == 0)
                        {
                            m_eGeneralTroop = EGeneralTroop.ARCHER;
                        }
                    }
                    break;
                    case EGeneralTroop.NEAR_WIZARD:
                    {
                        if(alEffVal_1[1] == 0)
                        {
                            m_eGeneralTroop = EGeneralTroop.WIZARD;
                        }
                    }
                    break;
                    case EGeneralTroop.CAVALRY_ARCHER:
                    {
                        if(alEffVal_2[1] == 0)
                        {
                            m_eGeneralTroop = EGeneralTroop.ARCHER;
                        }
                    }
                    break;
                    case EGeneralTroop.CAVALRY_WIZARD:
                    {
                        if(alEffVal_2[1] == 0)
                        {
                            m_eGeneralTroop = EGeneralTroop.WIZARD;
                        }
                    }
                    break;
                    // Narrows to whichever of the two halves has a non-zero value. If both halves,
                    // or neither, have one, NEAR_CAVALRY is kept.
                    case EGeneralTroop.NEAR_CAVALRY:
                    {
                        if(alEffVal_1[1] > 0 && alEffVal_2[1] == 0)
                        {
                            m_eGeneralTroop = EGeneralTroop.NEAR_ARMY;
                        }
                        else if(alEffVal_1[1] == 0 && alEffVal_2[1] > 0)
                        {
                            m_eGeneralTroop = EGeneralTroop.CAVALRY;
                        }
                    }
                    break;
                }
            }
        }

        // Must follow the class resolution above, because Set_UI reads the final m_eGeneralTroop.
        Set_UI();
        gameObject.SetActive (true);
    }

    private void Set_UI() 
    {
        m_sUI.txtTitle.text = m_pStr.Get_InterMsg(280);

        // Labels come from messages 19 to 22 in button order, so atxtArmyText needs at least four
        // entries.
        for(int i = 0; i < 4; i++)
            m_sUI.atxtArmyText[i].text  = m_pStr.Get_InterMsg(19 + i);
        
        // Each case darkens the classes outside the allowed set. ALL, and any value not listed
        // here, darkens nothing.
        switch(m_eGeneralTroop)
        {
            case EGeneralTroop.NEAR_ARMY:
                Set_UI_Color_Dark(EArmyType.CAVALRY, EArmyType.ARCHER, EArmyType.WIZARD);
                break;
            case EGeneralTroop.CAVALRY:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY, EArmyType.ARCHER, EArmyType.WIZARD);
                break;
            case EGeneralTroop.ARCHER:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY, EArmyType.CAVALRY, EArmyType.WIZARD);
                break;
            case EGeneralTroop.WIZARD:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY, EArmyType.CAVALRY, EArmyType.ARCHER);
                break;
            case EGeneralTroop.NEAR_CAVALRY:
                Set_UI_Color_Dark(EArmyType.ARCHER, EArmyType.WIZARD);
                break;
            case EGeneralTroop.NEAR_ARCHER:
                Set_UI_Color_Dark(EArmyType.CAVALRY, EArmyType.WIZARD);
                break;
            case EGeneralTroop.NEAR_WIZARD:
                Set_UI_Color_Dark(EArmyType.CAVALRY, EArmyType.ARCHER);
                break;
            case EGeneralTroop.CAVALRY_ARCHER:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY, EArmyType.WIZARD);
                break;
            case EGeneralTroop.CAVALRY_WIZARD:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY, EArmyType.ARCHER);
                break;
            case EGeneralTroop.ARCHER_WIZARD:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY, EArmyType.CAVALRY);
                break;
            case EGeneralTroop.NEAR_ARCHER_WIZARD:
                Set_UI_Color_Dark(EArmyType.CAVALRY);
                break;
            case EGeneralTroop.CAVALRY_ARCHER_WIZARD:
                Set_UI_Color_Dark(EArmyType.NEAR_ARMY);
                break;
        }
    }
    
    /// <summary>
    /// The button index is the enum value minus one, so an EArmyType worth 1 maps to element 0 of
    /// the three UI arrays. A value of 0 would give index -1 and throw.
    /// </summary>
    private void Set_UI_Color_Dark(EArmyType eArmyType_First)
    {
        // The colours are set but never reset here; each opening loads a fresh popup, so none carry
        // over.
        Color pColor_DarkTeint = new Color(100f / 255f, 0f, 0f);
        Color pColor_Red = new Color(200f / 255f, 0f, 0f);

        int nOrderPos_First = (int)eArmyType_First - 1;

        m_sUI.aimgArmyBtn[nOrderPos_First].color = pColor_DarkTeint;
        m_sUI.atxtArmyText[nOrderPos_First].color = pColor_Red;
        m_sUI.aimgOutLine[nOrderPos_First].color = pColor_Red;
    }

    /// <summary>
    /// Same as the single-class overload, applied to two classes.
    /// </summary>
    private void Set_UI_Color_Dark(EArmyType eArmyType_First, EArmyType eArmyType_Second)
    {
        Color pColor_DarkTeint = new Color(100f / 255f, 0f, 0f);
        Color pColor_Red = new Color(200f / 255f, 0f, 0f);

        int nOrderPos_First = (int)eArmyType_First - 1;
        int nOrderPos_Second = (int)eArmyType_Second - 1;

        m_sUI.aimgArmyBtn[nOrderPos_First].color = pColor_DarkTeint;
        m_sUI.atxtArmyText[nOrderPos_First].color = pColor_Red;
        m_sUI.aimgOutLine[nOrderPos_First].color = pColor_Red;

        m_sUI.aimgArmyBtn[nOrderPos_Second].color = pColor_DarkTeint;
        m_sUI.atxtArmyText[nOrderPos_Second].color = pColor_Red;
        m_sUI.aimgOutLine[nOrderPos_Second].color = pColor_Red;
    }

    /// <summary>
    /// Same as the single-class overload, applied to three classes.
    /// </summary>
    private void Set_UI_Color_Dark(EArmyType eArmyType_First, EArmyType eArmyType_Second, EArmyType eArmyType_Third)
    {
        Color pColor_DarkTeint = new Color(100f / 255f, 0f, 0f);
        Color pColor_Red = new Color(200f / 255f, 0f, 0f);

        int nOrderPos_First = (int)eArmyType_First - 1;
        int nOrderPos_Second = (int)eArmyType_Second - 1;
        int nOrderPos_Third = (int)eArmyType_Third - 1;

        m_sUI.aimgArmyBtn[nOrderPos_First].color = pColor_DarkTeint;
        m_sUI.atxtArmyText[nOrderPos_First].color = pColor_Red;
        m_sUI.aimgOutLine[nOrderPos_First].color = pColor_Red;

        m_sUI.aimgArmyBtn[nOrderPos_Second].color = pColor_DarkTeint;
        m_sUI.atxtArmyText[nOrderPos_Second].color = pColor_Red;
        m_sUI.aimgOutLine[nOrderPos_Second].color = pColor_Red;

        m_sUI.aimgArmyBtn[nOrderPos_Third].color = pColor_DarkTeint;
        m_sUI.atxtArmyText[nOrderPos_Third].color = pColor_Red;
        m_sUI.aimgOutLine[nOrderPos_Third].color = pColor_Red;
    }

    /// <summary>
    /// Single-class cases accept only that exact class. Two-class cases reject the two excluded
    /// classes. Three-class cases reject the one excluded class. Any other m_eGeneralTroop,
    /// including ALL, leaves bCorrectType true. The rejected sets match the buttons Set_UI
    /// darkened.
    /// </summary>
    public void CheckCorrectType()
    {
        bool bCorrectType = true;
        switch(m_eGeneralTroop)
        {
            case EGeneralTroop.NEAR_ARMY:
                {
                    if(m_eSelectArmy != EArmyType.NEAR_ARMY)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.CAVALRY:
                {
                    if(m_eSelectArmy != EArmyType.CAVALRY)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.ARCHER:
                {
                    if(m_eSelectArmy != EArmyType.ARCHER)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.WIZARD:
                {
                    if(m_eSelectArmy != EArmyType.WIZARD)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.NEAR_CAVALRY:
                {
                    if (m_eSelectArmy == EArmyType.ARCHER || m_eSelectArmy == EArmyType.WIZARD)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.NEAR_ARCHER:
                {
                    if (m_eSelectArmy == EArmyType.CAVALRY || m_eSelectArmy == EArmyType.WIZARD)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.NEAR_WIZARD:
                {
                    if (m_eSelectArmy == EArmyType.CAVALRY || m_eSelectArmy == EArmyType.ARCHER)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.CAVALRY_ARCHER:
                {
                    if (m_eSelectArmy == EArmyType.NEAR_ARMY || m_eSelectArmy == EArmyType.WIZARD)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.CAVALRY_WIZARD:
                {
                    if (m_eSelectArmy == EArmyType.NEAR_ARMY || m_eSelectArmy == EArmyType.ARCHER)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.ARCHER_WIZARD:
                {
                    if (m_eSelectArmy == EArmyType.NEAR_ARMY || m_eSelectArmy == EArmyType.CAVALRY)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.NEAR_ARCHER_WIZARD:
                {
                    if (m_eSelectArmy == EArmyType.CAVALRY)
                        bCorrectType = false;
                }
                break;
            case EGeneralTroop.CAVALRY_ARCHER_WIZARD:
                {
                    if (m_eSelectArmy == EArmyType.NEAR_ARMY)
                        bCorrectType = false;
                }
                break;
        }

        if(bCorrectType)
        {
            m_pMsg.YesBtn();
        }
        else
        {
            // On an invalid pick only message 104 is shown. The popup stays open, so the player
            // can pick again.
            m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(104));
        }
            
    }

    /// <summary>
    /// Each Select_ method sets the pick first, because CheckCorrectType reads m_eSelectArmy.
    /// </summary>
    public void Select_NEAR_ARMY()
    {
        m_eSelectArmy = EArmyType.NEAR_ARMY;
        CheckCorrectType();
    }

    public void Select_CAVALRY()
    {
        m_eSelectArmy = EArmyType.CAVALRY;
        CheckCorrectType();
    }

    public void Select_ARCHER()
    {
        m_eSelectArmy = EArmyType.ARCHER;
        CheckCorrectType();
    }

    public void Select_WIZARD()
    {
        m_eSelectArmy = EArmyType.WIZARD;
        CheckCorrectType();
    }
    //------------------------------------------------------------
    [System.Serializable] private struct SUI
    {
        public Text                             txtTitle;
        /// <summary>
        /// aimgArmyBtn, aimgOutLine and atxtArmyText are indexed by EArmyType minus one, so all
        /// three must list the classes in enum order.
        /// </summary>
        public Image[]                          aimgArmyBtn;
        public Image[]                          aimgOutLine;
        public Text[]                           atxtArmyText;
    }
}

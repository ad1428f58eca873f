/*
 * Shows one guild building on the world map and keeps it in step with its WC_GuildBuild record.
 * Set_Data links the record to this object, lays out the building's footprint with Build, and
 * creates or refreshes the floating name label through NameReset. After that, Update polls the
 * record every frame. It switches the fire, gauge, shield and fight effects, and it re-applies the
 * flag mark when lMark changes. Check_FightEffAni calls NameReset again on each state change, so
 * the label follows the building's HP and state.
 */
using UnityEngine;

public class WorldObj_Guild : WorldObj
{  
    public WC_GuildBuild        m_pData = null;

    [SerializeField]
    private Transform           m_tfBuild;

    [SerializeField]
    private GameObject          m_objArea  = null;

    [SerializeField]
    private GameObject[]        m_aobjFire = null;

    [SerializeField]
    private GameObject          m_objShield = null;

    private Transform           m_tfNameEff = null;
    private long                lLoadMark   = 0;

    void Awake()
    {
        m_eType = EWorldObj_Type.GUILD;
        if (m_aobjFire != null)
        {
            // Both fire slots are toggled separately, so a non-null array needs at least two
            // entries. Index 0 is the fire effect and index 1 is the gauge effect in Set_Fire.
            m_aobjFire[0].SetActive(false);
            m_aobjFire[1].SetActive(false);
        }

        if (m_objShield != null)
        {
            m_objShield.SetActive(false);
        }
    }

    /// <summary>
    /// These three methods work on the name label, so each does nothing until NameReset has created
    /// it.
    /// </summary>
    public void LvEff_SetActive(bool bV)
    {
        if (m_tfNameEff != null)
        {
            m_tfNameEff.gameObject.SetActive(bV);
        }
    }

    public void LvEff_Destroy()
    {
        if (m_tfNameEff != null)
        {
            // The field is not cleared here. Unity's overloaded null check treats the destroyed
            // object as null once destruction finishes, so a later NameReset then creates a new
            // label.
            Destroy(m_tfNameEff.gameObject);
        }
    }

    public void Menu_Selected(bool bV)
    {
        if (m_tfNameEff != null)
        {
            m_tfNameEff.GetComponent<Guild_Build_Name>().Menu_Hide_NoMove(bV);
        }
    }

    /// <summary>
    /// The record gets a back-reference to this GameObject before anything else reads it.
    /// </summary>
    public void Set_Data(WC_GuildBuild pGuild)
    {
        m_pData         = pGuild;
        m_pData.objLoad = this.gameObject;

        // Passing false means the building is placed as a finished map object: the objects are
        // marked static and the area overlay stays hidden.
        Build(false, pGuild.nToolIdx, pGuild.lMark);

        if (m_tfNameEff != null) 
        {
            m_tfNameEff.gameObject.SetActive(true);
        }

        NameReset();
    }

    public void NameReset()
    {
        // Label parameters are name, grade code, event HP and state. Slots 2 and 3 stay null
        // unless this is the player's own guild's main building.
        object[] param = new object[4];
        param[0] = m_pData.Get_Name();
        param[1] = 0;

        if (m_pData.nGID == m_pUser.m_pGuild.m_nIdx && m_pData.nToolIdx == (int) EBuildName.WORLD_GUILD_MAIN)
        {
            param[2] = m_pData.nEventHP;
            param[3] = m_pData.eState;
        }
         
        // The switch always overwrites the placeholder 0, since the default branch covers any
        // grade not listed: FRIENDSHIP gives 1, ALLIANCE 2, ENEMY 4, MYGUILD 5 and anything else
        // 6.
        switch (m_pUser.m_pGuild.Get_FriendShipNo(m_pData.strTag)) 
        {
        case EFriendshipGrade.FRIENDSHIP:   param[1] = 1; break;
        case EFriendshipGrade.ENEMY:        param[1] = 4; break;
        case EFriendshipGrade.ALLIANCE:     param[1] = 2; break;
        case EFriendshipGrade.MYGUILD:      param[1] = 5; break;
        default: param[1] = 6; break;
        }

        // The first call creates the label through StartEff; later calls reuse it and only push
        // new parameters.
        if (m_tfNameEff != null)
        {
            m_tfNameEff.GetComponent<Guild_Build_Name>().Set_Data(transform, param);
        }
        else
        {
            m_tfNameEff = m_pWCObj.StartEff(EWorldEff.GUILD_BUILD_NAME, transform, param, EWorldObj_Type.GUILD);
        }
    }
    
    void Update()
    {
        // Nothing runs until Set_Data has assigned a record, because every step below reads
        // m_pData.
        if (m_pData == null)
        {
            return;
        }

        Set_Fire();
        Check_FightEffAni();
        Set_RebelShield();

        // lLoadMark holds the last mark applied, so the mark textures are rebuilt only when the
        // record's mark changes.
        if (lLoadMark != m_pData.lMark)
        {
            Set_Mark(m_pData.lMark);
        }
    }   

    void Set_Fire()
    {
        if (m_pData == null || m_aobjFire == null || m_aobjFire.Length < 1)
        {
            return;
        }

        bool bFire = false;
        bool bGage = false;

        // A main building with event HP shows fire only in the GAGE state and never shows the
        // gauge. Any other building shows fire while pETime still reports time. It shows the gauge
        // while burning or while defence is below its maximum, for example at 80 of 100.
        if (m_pData.nEventHP > 0 && m_pData.nToolIdx == (int) EBuildName.WORLD_GUILD_MAIN)
        {
            bFire = m_pData.eState == EMapObjState.GAGE;
        }
        else
        {
            bFire = m_pData.pETime.Get_Time(true) > 0;
            bGage = bFire || (m_pData.Get_Def() < m_pData.Get_MaxDef());
        }

        m_aobjFire[0].SetActive(bFire);
        m_aobjFire[1].SetActive(bGage);
    }

    void Set_RebelShield()
    {
        if (m_objShield == null)
        {
            return;
        }

        // While the record is in EVENT, the shield is re-enabled and re-tinted opaque green every
        // frame. This needs child 0 to have a MeshRenderer and child 1 a ParticleSystem.
        if (m_pData.eState == EMapObjState.EVENT)
        {            
            m_objShield.SetActive(true);

            Color pColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);

            m_objShield.GetComponent<ParticleSystem>().startColor = pColor;
            m_objShield.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].SetColor("_TintColor", pColor);
            m_objShield.transform.GetChild(1).GetComponent<ParticleSystem>().startColor = pColor;
        }
        else
        {
            m_objShield.SetActive(false);
        }
    }

    void Check_FightEffAni()
    {
        // The body runs only when the record's state differs from the last state handled, so
        // effects and the label are not reset every frame.
        if (m_eobjState == m_pData.eState)
        {
            return;
        }

        m_eobjState = m_pData.eState;
        switch (m_eobjState)
        {
        case EMapObjState.ATK:
        case EMapObjState.ATK_IDLE:
            {
                m_objFightEff.SetActive(true);
            }
            break;

        default:
            {
                m_objFightEff.SetActive(false);
            }
            break;
        }

        if (m_pData.nGID == m_pUser.m_pGuild.m_nIdx)
        {
            // For the player's own guild, the HP comes from the alliance event data by nGBID. It
            // replaces nEventHP only when positive, so a 0 keeps the previous value.
            int nHP = m_pMgr.m_pAllianceEventInfo.Get_HwangFlagHpToIndex(m_pData.nGBID);

            if (nHP > 0)
            {
                m_pData.nEventHP = nHP;
            }
        }

        NameReset();
    }

    public void Build(bool bBuild, int nToolIdx, long lMark)
    {
        // When m_tfBuild is not assigned in the inspector, the first child is used as the building
        // root.
        m_nToolIdx                  = nToolIdx;
        if (m_tfBuild == null)
        {
            m_tfBuild               = transform.GetChild(0);
        }

        // Static flags go on this object, the build root and its direct children only, not deeper
        // descendants.
        gameObject.isStatic         = m_tfBuild.gameObject.isStatic = !bBuild;
        for (int i = m_tfBuild.childCount - 1; i > -1; i--)
        {
            m_tfBuild.GetChild(i).gameObject.isStatic = !bBuild;
        }

        Area_Block_Ani pAni         = m_objArea.GetComponent<Area_Block_Ani>();
        pAni.Set_Build(this);

        // The footprint is 1 cell for the main building and 2 for any other.
        int nSize                   = 2;
        if (m_nToolIdx == (int) EBuildName.WORLD_GUILD_MAIN)
        {
            nSize                   = 1;
        }

        m_nSGapX                    = 0;
        m_nSGapZ                    = 0;
        m_nEGapX                    = nSize;
        m_nEGapZ                    = nSize;
        m_bAreaBuild                = false;

        int pnSize                  = 2;
        switch ((EBuildName) m_nToolIdx)
        {
        case EBuildName.WORLD_GUILD_MAIN:         pnSize = 12; break;
        case EBuildName.WORLD_GUILD_SAVE_ARMY:    pnSize = 6; break;
        case EBuildName.WORLD_GUILD_ADD_SIZE:     pnSize = 5; break;
        }

        // The guild area extends by half the difference on every side, using integer division.
        // Main: (12-1)/2=5, so the area runs from -5 to 6. SAVE_ARMY: (6-2)/2=2, so -2 to 4.
        // ADD_SIZE: (5-2)/2=1, so -1 to 3. Any other type gives 0, which matches the footprint.
        int nApSize                 = (pnSize - nSize) / 2;

        m_nSAGapX                   = 0 - nApSize;
        m_nSAGapZ                   = 0 - nApSize;
        m_nEAGapX                   = nSize + nApSize;
        m_nEAGapZ                   = nSize + nApSize;
        m_bGuildAreaCheck           = true;

        Set_Mark(lMark);
        m_objArea.SetActive(bBuild);
    }

    //====================================================================
    //MARK
    //====================================================================
    void Set_Mark(long lMark)
    {
        // The mark is recorded even for non-main buildings, so Update's change check treats it as
        // applied.
        lLoadMark = lMark;
        if (m_nToolIdx == (int) EBuildName.WORLD_GUILD_MAIN)
        {
            SkinnedMeshRenderer pRender = m_tfBuild.GetChild(0).GetComponent<SkinnedMeshRenderer>();

            // The mark is split into decimal fields. For 31207, the show index is 3 (colour), the
            // background index 12 and the icon index 7. Values above 1000000 fall back to index 0
            // for all three and are passed on as profile-image ids.
            int nShowIdx = (int) (lMark / 10000L);
            int nMarkIdx = (int) (lMark % 10000L / 100);
            int nBuildIdx= (int) (lMark % 100);

            if (lMark > 1000000L)
            {
                nShowIdx = 0;
                nMarkIdx = 0;
                nBuildIdx = 0;
            }

            Sprite pSpr  = m_pRes.Get_Icon(EIcon.GUILD_MARK_BG, nMarkIdx);
            pRender.materials[1].mainTexture = pSpr.texture;
            // The UVs crop 46 pixels from each side of the sprite rect horizontally. The vertical
            // scale uses the rect width over the texture height.
            pRender.materials[1].SetTextureScale ("_MainTex", new Vector2((pSpr.rect.width - 92f) / pSpr.texture.width, (pSpr.rect.width)/ pSpr.texture.height));
            pRender.materials[1].SetTextureOffset("_MainTex", new Vector2((pSpr.rect.x + 46f) / pSpr.texture.width, (pSpr.rect.y)/ pSpr.texture.height));
            pRender.materials[1].SetColor("_MColor", m_pRes.m_colGuildFlag[nShowIdx]);

            pSpr         = m_pRes.Get_Icon(EIcon.GUILD_MARK, nBuildIdx);
            pRender.materials[2].mainTexture = pSpr.texture;
            pRender.materials[2].SetTextureScale ("_MainTex", new Vector2((pSpr.rect.width - 92f) / pSpr.texture.width, (pSpr.rect.width)/ pSpr.texture.height));
            pRender.materials[2].SetTextureOffset("_MainTex", new Vector2((pSpr.rect.x + 46f) / pSpr.texture.width, (pSpr.rect.y)/ pSpr.texture.height));
            pRender.materials[2].SetColor("_MColor", Color.white);
        
            // When this callback runs, it replaces the background with the profile image at full
            // UVs and sets the icon layer's alpha to 0, so only the image shows.
            m_pRes.Set_ProFileImg(lMark, true, null, null, null, delegate(object objOut)
            {
                ProfileImg pImg = (ProfileImg) objOut;
                pRender.materials[1].mainTexture = pImg.m_sprImg.texture;
                pRender.materials[1].SetTextureScale ("_MainTex", new Vector2(1, 1));
                pRender.materials[1].SetTextureOffset("_MainTex", new Vector2(0, 0));
                pRender.materials[1].SetColor("_MColor", Color.white);

                pRender.materials[2].SetColor("_MColor", new Color(1f, 1f, 1f, 0f));
            });
        }
    }
}

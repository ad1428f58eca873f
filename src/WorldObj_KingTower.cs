/*
 * Shows the king's castle, a castle tower or the emperor flag on the world map and links it to its
 * WC_KingTower record. Set_Data picks the object type from the record's tool index. For the flag,
 * it also paints the winning guild's mark once the siege has ended. Update then switches the fight
 * effect on and off as the record's state changes.
 */
using UnityEngine;

public class WorldObj_KingTower : WorldObj
{
    public WC_KingTower     m_pData = null;

    void Awake()
    {        
    }

    public void Set_Data(WC_KingTower pKingTower)
    {
        m_pData         = pKingTower;
        m_pData.objLoad = this.gameObject;

        // Tool indices outside these three cases leave m_eType as it was, because Awake sets
        // nothing.
        switch ((EBuildName) m_pData.nToolIdx)
        {
        case EBuildName.WORLD_KING_CASTLE:
            m_eType = EWorldObj_Type.KING;
            break;

        case EBuildName.WORLD_GUILD_ADD_SIZE:
            m_eType = EWorldObj_Type.EMPEROR_FLAG;
            // The mark is applied only here, so a flag placed before the siege ends stays unmarked
            // until Set_Data runs again.
            Set_Flag_Mark();
            break;

        case EBuildName.WORLD_KING_CASTLE_TOWER:
            m_eType = EWorldObj_Type.TOWER;
            break;
        }
    }

    void Set_Flag_Mark()
    {
        Transform pBuild = transform.GetChild(0);
        if (pBuild != null)
        {
            long lMark = m_pMgr.m_pAtkCastleInfo.lFlagID;

            // A zero flag id or any state other than SIEGE_END leaves the flag materials
            // untouched.
            if (lMark == 0 || m_pMgr.m_pAtkCastleInfo.eAtkCastleState != EAtkCastleState.SIEGE_END)
            {
                return;
            }

            SkinnedMeshRenderer pRender = pBuild.GetChild(0).GetComponent<SkinnedMeshRenderer>();

            // This uses the same decimal split as guild buildings: 31207 gives show index 3,
            // background 12 and icon 7, and values above 1000000 fall back to index 0.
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
            pRender.materials[1].SetTextureScale ("_MainTex", new Vector2((pSpr.rect.width - 92f) / pSpr.texture.width, (pSpr.rect.width)/ pSpr.texture.height));
            pRender.materials[1].SetTextureOffset("_MainTex", new Vector2((pSpr.rect.x + 46f) / pSpr.texture.width, (pSpr.rect.y)/ pSpr.texture.height));
            pRender.materials[1].SetColor("_MColor", m_pRes.m_colGuildFlag[nShowIdx]);

            pSpr         = m_pRes.Get_Icon(EIcon.GUILD_MARK, nBuildIdx);
            pRender.materials[2].mainTexture = pSpr.texture;
            pRender.materials[2].SetTextureScale ("_MainTex", new Vector2((pSpr.rect.width - 92f) / pSpr.texture.width, (pSpr.rect.width)/ pSpr.texture.height));
            pRender.materials[2].SetTextureOffset("_MainTex", new Vector2((pSpr.rect.x + 46f) / pSpr.texture.width, (pSpr.rect.y)/ pSpr.texture.height));
            pRender.materials[2].SetColor("_MColor", Color.white);

            // When the profile image arrives, it covers the background layer, and the icon layer's
            // alpha is set to 0.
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

    void Update()
    {
        Check_FightEffAni();
    }
    
    void Check_FightEffAni()
    {
        // Objects without a fight effect skip the check. The state comparison reads m_pData, so it
        // relies on Set_Data having been called.
        if (m_objFightEff == null)
        {
            return;
        }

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
    }
}

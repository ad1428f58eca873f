/*
 * Gives world-map objects type-based access to tile size and tile coordinates, trigger-based
 * animation and placement blocking checks. The tile getters switch on m_eType and cast this to the
 * matching subclass to read its data object, except for corps, whose tile comes from the transform
 * position. IS_Block takes the object's current tile plus the gap offsets held in the fields and
 * runs the world grid checks in a fixed order. Each later check runs only when the earlier ones
 * found no block, and guild buildings are also tested against IS_Black areas, which can override
 * the result.
 */
using SimpleJSON;
using DG.Tweening;
using UnityEngine;

public class WorldObj : Mgr
{
    /// <summary>
    /// Selects which subclass the getters cast to; it must match the runtime class, or the cast
    /// throws InvalidCastException.
    /// </summary>
    public EWorldObj_Type m_eType;
    public int m_nPos;

    [SerializeField] private Animator m_pAni;
    public GameObject m_objFightEff;

    [HideInInspector] public EMapObjState m_eobjState;

    public bool m_bSelectedObj;

    /// <summary>
    /// Offsets from the object's tile to the start and end corners of the footprint that IS_Block
    /// tests.
    /// </summary>
    protected int m_nSGapX,
                  m_nSGapZ,
                  m_nEGapX,
                  m_nEGapZ;

    protected bool m_bAreaBuild;

    /// <summary>
    /// Offsets for the separate area rectangle used only when m_bGuildAreaCheck is set.
    /// </summary>
    protected int m_nSAGapX,
                  m_nSAGapZ,
                  m_nEAGapX,
                  m_nEAGapZ;

    protected bool m_bGuildAreaCheck;

    public int m_nToolIdx;

    private void Awake()
    {
        if (m_pAni == null)
        {
            m_pAni = GetComponent<Animator>();
        }

        if(m_objFightEff != null)
        {
            m_objFightEff.SetActive(false);
        }
    }
    
    public int Get_TileSize()
    {
        switch (m_eType)
        {
            case EWorldObj_Type.USER    : return ((WorldObj_User)this).m_pData.Get_TileSize();
            case EWorldObj_Type.GUILD   : return ((WorldObj_Guild)this).m_pData.Get_TileSize();
            case EWorldObj_Type.RES     : return ((WorldObj_Res)this).m_pData.Get_TileSize();
            case EWorldObj_Type.EXP     : return ((WorldObj_Exp)this).m_pData.Get_TileSize();
            case EWorldObj_Type.MONSTER: return ((WorldObj_Mon)this).m_pData.Get_TileSize();
            case EWorldObj_Type.KING:
            case EWorldObj_Type.TOWER:
            case EWorldObj_Type.EMPEROR_FLAG:
                return ((WorldObj_KingTower)this).m_pData.Get_TileSize();
            case EWorldObj_Type.REBEL: return ((WorldObj_Rebel)this).m_pData.Get_TileSize();
        }

        // CORPS and any type not listed fall through to size 1.
        return 1;
    }

    public int Get_TileX()
    {
        switch (m_eType)
        {
            case EWorldObj_Type.USER    : return ((WorldObj_User)this).m_pData.nTileX;
            case EWorldObj_Type.GUILD   : return ((WorldObj_Guild)this).m_pData.nTileX;
            case EWorldObj_Type.RES     : return ((WorldObj_Res)this).m_pData.nTileX;
            case EWorldObj_Type.EXP     : return ((WorldObj_Exp)this).m_pData.nTileX;
            // Position divided by tile width, truncated toward zero; e.g. x 125 with tile width 10
            // gives tile 12.
            case EWorldObj_Type.CORPS   : return (int)(transform.position.x / m_pMgr.m_nTileW);
            case EWorldObj_Type.MONSTER: return ((WorldObj_Mon)this).m_pData.nTileX;
            case EWorldObj_Type.KING:
            case EWorldObj_Type.TOWER:
            case EWorldObj_Type.EMPEROR_FLAG:
                return ((WorldObj_KingTower)this).m_pData.nTileX;

            case EWorldObj_Type.REBEL: return ((WorldObj_Rebel)this).m_pData.nTileX;
        }

        return 0;
    }

    public int Get_TileY()
    {
        switch (m_eType)
        {
            case EWorldObj_Type.USER    : return ((WorldObj_User)this).m_pData.nTileY;
            case EWorldObj_Type.GUILD   : return ((WorldObj_Guild)this).m_pData.nTileY;
            case EWorldObj_Type.RES     : return ((WorldObj_Res)this).m_pData.nTileY;
            case EWorldObj_Type.EXP     : return ((WorldObj_Exp)this).m_pData.nTileY;
            case EWorldObj_Type.CORPS   : return (int)(transform.position.z / m_pMgr.m_nTileH);
            case EWorldObj_Type.MONSTER: return ((WorldObj_Mon)this).m_pData.nTileY;
            case EWorldObj_Type.KING:
            case EWorldObj_Type.TOWER:
            case EWorldObj_Type.EMPEROR_FLAG:
                return ((WorldObj_KingTower)this).m_pData.nTileY;

            case EWorldObj_Type.REBEL: return ((WorldObj_Rebel)this).m_pData.nTileY;
        }

        return 0;
    }

    public void Start_Ani(EBuild_Ani eAni)
    {
        if (m_pAni == null)
        {
            return;
        }

        string sAni = eAni.ToString();
        // Skips the trigger while the animator is already in a state tagged with this name, so it
        // is not queued again mid-animation.
        if(m_pUtil.IS_AniPlay_Tag(m_pAni, sAni))
        {
            return;
        }

        m_pAni.SetTrigger(sAni);
    }

    public bool IS_Block()
    {
        Vector3 v3Pos = transform.position;

        int nStartX = (int)(v3Pos.x / m_pMgr.m_nTileW);
        int nStartZ = (int)(v3Pos.z / m_pMgr.m_nTileH);

        int nSX = nStartX + m_nSGapX;
        int nSZ = nStartZ + m_nSGapZ;
        int nEX = nStartX + m_nEGapX;
        int nEZ = nStartZ + m_nEGapZ;

        bool bBlock = m_pWCObj.IS_BuildBlock(nSX, nSZ, nEX, nEZ);

        // 길드 건축 장소 체크
        if(!bBlock)
        {
            if(m_bAreaBuild)
            {
                // With m_bAreaBuild, the footprint is blocked when IS_GuildArea does not report
                // kind 1 for it.
                bBlock = !m_pWCObj.IS_GuildArea(nSX, nSZ, nEX, nEZ, 1);
            }
        }

        // 길드 건축 불가능 장소 체크
        if(!bBlock)
        {
            if(m_bGuildAreaCheck)
            {
                // Blocked when IS_GuildArea reports kind 2 for the area rectangle. Unless the tool
                // index is 30, it is also blocked when kind 0 is not reported for that rectangle
                // widened by one tile per side, e.g. tiles 10..12 become 9..13.
                bBlock = m_pWCObj.IS_GuildArea(nStartX + m_nSAGapX, nStartZ + m_nSAGapZ, nStartX + m_nEAGapX, nStartZ + m_nEAGapZ, 2);
                if(!bBlock && m_nToolIdx != 30)
                {
                    // 기타 장소 체크
                    bBlock = !m_pWCObj.IS_GuildArea(nStartX + m_nSAGapX - 1, nStartZ + m_nSAGapZ - 1, 
                                                    nStartX + m_nEAGapX + 1, nStartZ + m_nEAGapZ + 1, 0);    
                }
            }
        }

        if(m_eType == EWorldObj_Type.GUILD)
        {
            switch((EBuildName) ((WorldObj_Guild) this).m_nToolIdx)
            {
                case EBuildName.WORLD_GUILD_MAIN:
                    // Guild buildings widen the IS_Black test by a margin chosen by tool index: 5
                    // tiles for the main building, 2 for the two listed, none otherwise. A hit
                    // returns true at once, whatever bBlock held.
                    if(m_pMula.IS_Black(nSX - 5, nSZ - 5, nEX + 5, nEZ + 5))
                    {
                        return true;
                    }
                    break;

                case EBuildName.WORLD_GUILD_ADD_SIZE:
                case EBuildName.WORLD_GUILD_SAVE_ARMY:
                    if (m_pMula.IS_Black(nSX - 2, nSZ - 2, nEX + 2, nEZ + 2))
                    {
                        return true;
                    }
                    break;

                default:
                    if(m_pMula.IS_Black(nSX, nSZ, nEX, nEZ))
                    {
                        return true;
                    }
                    break;
            }
        }

        return bBlock;
    }
}

/*
 * Tracks what the player has picked on the world map, either a tile or a corps, and pans the world
 * view to the centre of the chosen tile. Set_Select_Corps asks the server for the corps' data. The
 * reply then takes one of three paths: it routes through Set_Select_Obj, it only moves the view,
 * or it hands the corps to m_pWCObj. m_bIsSelect is shared state that either path sets and
 * Select_End clears.
 */
using UnityEngine;

public class WorldSelectObj : MgrClass
{
    /// <summary>
    /// Set by Set_Select_Obj and by a successful corps reply; only Select_End clears it.
    /// </summary>
    public bool m_bIsSelect = false;
    public bool m_bMonSelect = false;
    public int m_nType;
    /// <summary>
    /// Assigned only for corps added to m_pWCObj; nothing here clears it.
    /// </summary>
    public WC_Corps m_pCorps = null;
    public WorldObj m_pObj = null;

    public int m_nTileX;
    public int m_nTileY;

    // 군단 UID
    public long m_lUID;
    public int m_nCorpsPos;


    public WorldSelectObj()
    {

    }


    /// <summary>
    /// Stores the tile and drops any held m_pObj, then centres the view on the tile's midpoint. For
    /// example, nTileX 3 with m_nTileW 64 gives x = 3*64 + 32 = 224.
    /// </summary>
    public void    Set_Select_Obj(int nTileX, int nTileY, bool bMonSelect = true)
    {
        m_nTileX = nTileX;
        m_nTileY = nTileY;
        m_pObj = null;

        m_bMonSelect = bMonSelect;
        m_bIsSelect = true;

        m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (nTileX * m_pMgr.m_nTileW) + m_pMgr.m_nTileW * 0.5f, (nTileY * m_pMgr.m_nTileH) + m_pMgr.m_nTileH * 0.5f);
    }

    /// <summary>
    /// Only nCorpsPos goes in the request. m_lUID is just kept. Selection happens later, inside the
    /// asynchronous reply.
    /// </summary>
    public void    Set_Select_Corps(long lUID, int nCorpsPos)
    {
        m_lUID = lUID;
        m_nCorpsPos = nCorpsPos;
        m_pObj = null;

        object[]        param = new object[1];
        param[0] = nCorpsPos;

        m_pNet.PushCmd(EProtocol.REQ_WAR_RALLY_ARROW_INFO, true, param, new NetResponscall((NetData data, ushort ushOutCode) =>
            {
                // A nonzero out code shows the base error and leaves every selection field
                // unchanged, apart from the UID, position and m_pObj set above.
                if (ushOutCode != 0)
                {
                    m_pNet.Start_ErrorMsg_Base(null);
                    return;
                }

                WC_Corps        pCorps = new WC_Corps();
                pCorps.Data_Load(data.m_pData);

                m_bIsSelect = true;

                switch (pCorps.m_eState)
                {
                // These states select the corps' target tile with m_bMonSelect false.
                case ECorpsState.COLLECT:
                case ECorpsState.CONGRUENCE_DEF:
                case ECorpsState.WORLD_GUILD_SAVE_ARMY:
                        {
                            Set_Select_Obj(pCorps.m_nTTileX, pCorps.m_nTTileY, false);
                        }
                        break;
                // Only the view moves here. The stored tile coordinates stay as they were.
                case ECorpsState.ATK_IDLE:
                case ECorpsState.ATK:
                    {
                        m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (pCorps.m_nTTileX * m_pMgr.m_nTileW) + m_pMgr.m_nTileW * 0.5f, (pCorps.m_nTTileY * m_pMgr.m_nTileH) + m_pMgr.m_nTileH * 0.5f);
                    }
                    break;
                case ECorpsState.RALLY_PLAY:
                    {
                        switch(pCorps.m_eRally)
                        {
                        case ERallyState.IDLE:
                             {
                                // LoadRally fills m_pRally. The rally leader goes to the M tile,
                                // other members go to the T tile, and when no rally loads the code
                                // falls back to the M tile.
                                pCorps.LoadRally();

                                int             nTileX, nTileY;
                                if (pCorps.m_pRally != null)
                                {
                                    if(m_pUser.m_lUID == pCorps.m_pRally.GetLeaderUID())
                                    {
                                        nTileX = pCorps.m_nMTileX;
                                        nTileY = pCorps.m_nMTileY;
                                    }
                                    else
                                    {
                                        nTileX = pCorps.m_nTTileX;
                                        nTileY = pCorps.m_nTTileY;
                                    }
                                }
                                else
                                {
                                    nTileX = pCorps.m_nMTileX;
                                    nTileY = pCorps.m_nMTileY;
                                }
                                
                                Set_Select_Obj(nTileX, nTileY, false);
                            }
                            break;
                        case ERallyState.ATK_IDLE:
                        case ERallyState.ATK:
                            {
                                m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (pCorps.m_nTTileX * m_pMgr.m_nTileW) + m_pMgr.m_nTileW * 0.5f, (pCorps.m_nTTileY * m_pMgr.m_nTileH) + m_pMgr.m_nTileH * 0.5f);
                            }
                            break;
                        // A moving rally keeps the corps and passes it to m_pWCObj.
                        case ERallyState.ATK_MOVE:
                            m_pCorps = pCorps;
                            m_pWCObj.Add_Corps(pCorps, false);
                            break;
                        }
                    }
                    break;
                default:
                    {
                        m_pCorps = pCorps;
                        m_pWCObj.Add_Corps(pCorps, false);
                    }
                    break;
                }
            }));
    }

    /// <summary>
    /// Clears only the flag. The tile, UID, position and m_pCorps keep their last values.
    /// </summary>
    public void     Select_End()
    {
        m_bIsSelect = false;
    }
}

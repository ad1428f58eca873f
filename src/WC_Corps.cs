/*
 * Holds one map corps read from a DataParser and answers where it starts and ends, what name label
 * and arrow color it shows, and whether it targets a tile. Data_Load fills the tile pairs, eight
 * troop slots and size. Load_Click_Info later fetches the name, tag and tower level over the
 * network and passes the result code to a caller's callback. m_eState decides the direction. In
 * eight listed outbound states the M tile is the start and the T tile is the destination; in every
 * other state the two are swapped.
 */
using UnityEngine;
using System;
using System.Text;

public class WC_Corps : Corps_State_Data
{
    //------------------------------------------------------------------------------------------------------------------------
    public int                  nKind;
    public long                 lUID;
    public int                  nEtcValue;
    public int                  nTowerLV;

    public GameObject           objLoad;
    public AssetPool            pAC;

    public string               strName         = string.Empty;
    public string               strTag          = string.Empty;

    NetDelegate                 m_Load_Click_InfoCB;

    public Post_Scout_Troop[]   listTroop       = new Post_Scout_Troop[8];

    //------------------------------------------------------------------------------------------------------------------------
    public void         Data_Load(DataParser pData)
    {
        // Fields are read strictly in stream order, so this sequence must match the sender byte
        // for byte. lUID is read as 32 bits and widened to long.
        nKind       = pData.ReadInt8();
        lUID        = pData.ReadInt32();

        m_nPos      = pData.ReadInt8();
        m_nMTileX   = pData.ReadInt16();
        m_nMTileY   = pData.ReadInt16();
        m_nTTileX   = pData.ReadInt16();
        m_nTTileY   = pData.ReadInt16();
        // LoadTime receives the parser mid-stream, so whatever it reads lies between the tile
        // coordinates and the troop data.
        LoadTime(m_nMTileX, m_nMTileY, pData);

        // The stream holds all eight army type bytes first and then eight per-troop blocks, which
        // is why there are two passes. Existing slots are reused, and only null slots are
        // allocated.
        for (int i = 0; i < 8; ++i)
        {
            if( listTroop[i] == null )  {   listTroop[i]    = new Post_Scout_Troop();   }
            listTroop[i].m_eArmy    = (EArmyType)pData.ReadInt8();
        }
        for( int i = 0; i < 8; i++ )
        {
            listTroop[i].Data_Load2(pData);
        }

        nEtcValue   = pData.ReadInt32();

        m_bySize    = pData.ReadInt8();
    }
    //-----------------------------------------------------------------------------------
    public void         Load_Click_Info(NetDelegate pCB)
    {
        // The callback is kept in a field rather than captured, so a second call before the reply
        // arrives replaces it, and the reply goes to the newest callback.
        m_Load_Click_InfoCB = pCB;

        object[]        aobjData        = new object[] { m_pMgr.m_nServerNo, (int)lUID, m_nPos };
        m_pNet.PushCmd(EProtocol.REQ_MAP_CLICK_INFO, true, aobjData,
            (NetData pData, ushort usnOutCode) =>
            {
                // Code 2 carries a 48-length name, a 3-length tag and the tower level. Codes 0, 1
                // and 10 leave those fields unchanged. Any other code shows the base error
                // message. The callback runs for every code.
                switch (usnOutCode)
                {
                case 0: //사용자 정보
                case 1: //임시 
                case 10://정보 요청 실패
                    {
                        break;
                    }
                case 2:
                    {
                        strName             = pData.m_pData.ReadString(48);
                        strTag              = pData.m_pData.ReadString(3);
                        nTowerLV            = pData.m_pData.ReadInt8();
                        break;
                    }
                default:
                    {
                        m_pNet.Start_ErrorMsg_Base(null);
                        break;
                    }
                }
                m_Load_Click_InfoCB(usnOutCode);
                return;
            });
    }
    public string       Get_Name()
    {
        // The scout level comes from the stored tower level. Below 1 the name is always hidden.
        int             nScoutLV        = m_pMula.Get_ScoutLV( nTowerLV );

        if( nScoutLV < 1 )      {   return "???";   }

        // The name is hidden only when four things hold together: another user's corps, the viewer
        // in a guild, a different tag, and scout level under 5. Even then it shows if the corps is
        // headed to the viewer's own tile. Example: scout level 3 with a foreign tag attacking the
        // viewer's position is named.
        if( lUID != m_pUser.m_lUID &&
            m_pUser.m_pGuild.m_nIdx > 0 &&
            ( m_pUser.m_pGuild.m_strTag.Equals( strTag ) == false && nScoutLV < 5 )
            )
        {
            if( Get_EndTileX() != m_pUser.m_nPosX || Get_EndTileY() != m_pUser.m_nPosY )
            {
                return "???";   //정찰병 레벨이 낮아서 상세정보를 볼수 없음
            }
        }

        // With a tag the label reads "[TAG]Name"; without one it is the bare name.
        if (strTag.Length > 0)       { return ( new StringBuilder().AppendFormat("[{0}]{1}",strTag,strName) ).ToString(); }
        else                        { return ( new StringBuilder().AppendFormat("{0}",strName) ).ToString(); }
    }
    public string       Get_Pos()
    {
        // Outbound states use message 390 and all other states use 391. Either way the coordinates
        // are the end tile for the current direction.
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return ( new StringBuilder().AppendFormat("{0} X:{1}, Y:{2}", m_pStr.Get_InterMsg(390), Get_EndTileX(), Get_EndTileY()) ).ToString();
            }
        default:
            {
                return( new StringBuilder().AppendFormat("{0} X:{1}, Y:{2}", m_pStr.Get_InterMsg(391), Get_EndTileX(), Get_EndTileY()) ).ToString();
            }
        }
    }
    public bool         Equals(WC_Corps pCorps)
    {
        // Only the state is compared, so two different corps in the same state are equal here.
        return m_eState == pCorps.m_eState;
    }
    public void         Destroy()
    {
        if (objLoad != null)
        {
            // The parent of objLoad is destroyed, not objLoad itself, so objLoad is expected to
            // sit under a parent object.
            UnityEngine.Object.Destroy(objLoad.transform.parent.gameObject, 0);
            objLoad = null;
        }
    }

    public Vector3      Get_StartPos()
    {
        // Kind 1 always starts at the M tile, whatever the state.
        if (nKind == 1)
        {
            // M-tile points use (tile + 1) times the tile width or height. Height comes from
            // m_fWY.
            return new Vector3((m_nMTileX + 1) * m_pMgr.m_nTileW, m_pMgr.m_fWY, (m_nMTileY + 1) * m_pMgr.m_nTileH);
        }
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return new Vector3((m_nMTileX + 1) * m_pMgr.m_nTileW, m_pMgr.m_fWY, (m_nMTileY + 1) * m_pMgr.m_nTileH);
            }
        default:    
        {
                // T-tile points are centred on an object m_bySize tiles wide. Example: tile 10,
                // size 3, width 4 gives (10 + 1.5) * 4 = 46.
                return new Vector3((m_nTTileX + m_bySize * 0.5f) * m_pMgr.m_nTileW, m_pMgr.m_fWY, (m_nTTileY + m_bySize * 0.5f) * m_pMgr.m_nTileH);
            }
        }
    }
    public Vector3      Get_EndPos()
    {
        // Kind 1 always ends at the centred T tile, mirroring Get_StartPos.
        if (nKind == 1)
        {
            return new Vector3((m_nTTileX + m_bySize * 0.5f) * m_pMgr.m_nTileW, m_pMgr.m_fWY, (m_nTTileY + m_bySize * 0.5f) * m_pMgr.m_nTileH);
        }
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return new Vector3((m_nTTileX + m_bySize * 0.5f) * m_pMgr.m_nTileW, m_pMgr.m_fWY, (m_nTTileY + m_bySize * 0.5f) * m_pMgr.m_nTileH);
            }
        default:
            {
                return new Vector3((m_nMTileX + 1) * m_pMgr.m_nTileW, m_pMgr.m_fWY, (m_nMTileY + 1) * m_pMgr.m_nTileH);
            }
        }
    }

    public int          Get_EndTileX()
    {
        // In outbound states the end is the T tile; otherwise it is the M tile. Get_StartTileX/Y
        // return the opposite choice.
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return m_nTTileX;
            }
        default:
            {
                return m_nMTileX;
            }
        }
    }
    public int          Get_EndTileY()
    {
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return m_nTTileY;
            }
        default:
            {
                return m_nMTileY;
            }
        }
    }

    public int          Get_StartTileX()
    {
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return m_nMTileX;
            }
        default:
            {
                return m_nTTileX;
            }
        }
    }
    public int          Get_StartTileY()
    {
        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                return m_nMTileY;
            }
        default:
            {
                return m_nTTileY;
            }
        }
    }

    public bool         IS_TarGet(int nTileX, int nTileY)
    {
        //**주의**
        //돌아가는 부대는 타갯일수 없음.

        switch( m_eState )
        {
        case ECorpsState.RALLY_MOVE:
        case ECorpsState.RALLY_PLAY:
        case ECorpsState.SCOUT_MOVE:
        case ECorpsState.TRANSPORT_MOVE:
        case ECorpsState.CONGRUENCE_DEF_MOVE:
        case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE:
        case ECorpsState.COLLECT_MOVE:
        case ECorpsState.ATK_MOVE:
            {
                // Only the T tile is matched, and only in the eight outbound states.
                return m_nTTileX == nTileX && m_nTTileY == nTileY;
            }
        }

        return false;
    }

    public Color        Get_ArrowColor()
    {
            // Fallback grey channel, 0x20 / 255 ≈ 0.125. The three-argument Color leaves alpha at
            // 1.
            float               BACK  = 0x20 / 255.0f;
            if (lUID == m_pUser.m_lUID)
            {
                // The viewer's own corps is always orange, checked before any guild logic.
                return new Color(1.0f, 0.6f, 0.0f, 1.0f);
            }
            //---------------------------------------------
            int                 i, nTileX, nTileY;
            bool                bFriend = false;
            // A friend means the viewer has a guild grade other than NONE and the corps owner's
            // UID is found in that guild.
            if (m_pUser.m_pGuild.m_eGrade != EGuildMemberGrade.NONE && m_pUser.m_pGuild.Search_User(lUID) != null)
            {
                bFriend         = true;
            }

            // The target check uses the raw T tile whatever the state, unlike Get_EndTileX/Y.
            nTileX              = m_nTTileX;
            nTileY              = m_nTTileY;

            // Any corps aimed at the viewer's own tile is green if a friend and red otherwise,
            // even when the viewer has no guild.
            if (nTileX == m_pUser.m_nPosX && nTileY == m_pUser.m_nPosY)
            {
                if( bFriend )   { return Color.green; }
                return Color.red;
            }
            if( m_pUser.m_pGuild.m_eGrade != EGuildMemberGrade.NONE )
            {
                if( bFriend )   { return Color.green; }

                // A guild war entry reporting this UID and position as ATK gives background colour
                // 4. Wars are scanned from the last entry back, and the first ATK match wins.
                for( i = m_pUser.m_pGuild.m_listWar.Count - 1; i > -1; i--)
                {
                    switch( m_pUser.m_pGuild.m_listWar[i].IS_User(lUID, m_nPos) )
                    {                           
                    case EAtkPos.ATK:               {   return m_pRes.m_acolBG[4];  }
                    }
                }


                // A corps aimed at any of the guild's buildings is red.
                for( i = m_pUser.m_pGuild.m_listBuild.Count - 1; i > -1; i--)
                {
                    if( nTileX == m_pUser.m_pGuild.m_listBuild[i].nTileX &&
                        nTileY == m_pUser.m_pGuild.m_listBuild[i].nTileY
                    )
                    {
                        return Color.red;
                    }
                }

                // Otherwise the colour follows the guild's friendship grade for the corps' tag.
                // Unlisted grades fall through to grey.
                switch( m_pUser.m_pGuild.Get_FriendShipNo(strTag) )
                {
                case EFriendshipGrade.FRIENDSHIP:   { return Color.yellow;                      }
                case EFriendshipGrade.ENEMY:        { return Color.red;                         }
                case EFriendshipGrade.ALLIANCE:     { return Color.blue;                        }
                case EFriendshipGrade.MYGUILD:      { return new Color(0.1f, 0.2f, 0.0f, 1.0f); }
                }
            }

            return new Color(BACK, BACK, BACK);
    }
}

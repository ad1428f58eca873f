// Stand-in for the game server's map replies (world, region and server maps, marches, castle moves,
// scout alerts), part of GameServerStandIn. It keeps no map: every window of the world map holds
// the same few objects next to the player's castle (the castle, a neighbour's castle, a food
// site), so that there is something to select; the other replies echo what the request names.
using System;

public partial class GameServerStandIn
{
	// The neighbour (another player's castle) and the food site, a few tiles from the castle.
	const int				WORLDMAP_NEIGHBOUR_UID		= 3001;
	const short				WORLDMAP_NEIGHBOUR_X		= CASTLE_X + 4;
	const short				WORLDMAP_NEIGHBOUR_Y		= CASTLE_Y;
	const sbyte				WORLDMAP_CASTLE_LV			= 1;
	const int				WORLDMAP_FOOD_IDX			= 1;
	const short				WORLDMAP_FOOD_X				= CASTLE_X - 3;
	const short				WORLDMAP_FOOD_Y				= CASTLE_Y + 3;
	const sbyte				WORLDMAP_FOOD_LV			= 1;
	const int				WORLDMAP_FOOD_AMOUNT		= 10000;
	// RES_MAP_WORLD_INFO: a server shown on the globe (ServerMap_ObjPos shows state 1 only).
	const sbyte				WORLDMAP_SERVER_OPEN		= 1;
	// Fixed-size text fields of the map records.
	const int				WORLDMAP_NAME_FIELD			= 48;
	const int				WORLDMAP_TAG_FIELD			= 3;

	partial void Add_Replies_WorldMap()
	{
		m_dicReply[EProtocol.REQ_MAP_TILE_INFO]		= Reply_MapTileInfo;
		m_dicReply[EProtocol.REQ_MAP_WORLD_INFO]	= Reply_MapWorldInfo;
	}

	// RES_MAP_TILE_INFO (WorldMap_Object.Load_MapInfo): castles, alliance buildings, explore sites,
	// monsters, event monsters, resource sites, corps, king towers, rebels.
	private void Reply_MapTileInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(2);
		WorldMap_WriteCastle(pOut, m_nUID, CASTLE_X, CASTLE_Y);
		WorldMap_WriteCastle(pOut, WORLDMAP_NEIGHBOUR_UID, WORLDMAP_NEIGHBOUR_X, WORLDMAP_NEIGHBOUR_Y);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(1);
		WorldMap_WriteRes(pOut);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
		pOut.WriteInt16(0);
	}

	// RES_MAP_WORLD_INFO (ServerMap.Load_MapInfo): this server on the globe.
	private void Reply_MapWorldInfo(DataParser pReq, DataParser pOut)
	{
		pOut.WriteInt16(1);
		pOut.WriteInt16(SERVER_NO);
		pOut.WriteInt16(0);								// nation
		Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);	// message
		Write_Fixed(pOut, "Player" + m_nUID, WORLDMAP_NAME_FIELD);	// ruler
		pOut.WriteInt8(0);
		pOut.WriteInt8(WORLDMAP_SERVER_OPEN);
		Write_Fixed(pOut, string.Empty, WORLDMAP_TAG_FIELD);
		Write_Fixed(pOut, string.Empty, WORLDMAP_NAME_FIELD);
	}

	#region 쓰기
	// WC_UserCastle.Data_Load: a castle with no alliance, idle, no shield.
	private static void WorldMap_WriteCastle(DataParser pOut, int nUID, short shX, short shY)
	{
		pOut.WriteInt32(nUID);
		Write_Info(pOut, string.Empty);					// one-line message
		Write_Name(pOut, "Player" + nUID);
		pOut.WriteInt32(0);								// alliance
		Write_Fixed(pOut, string.Empty, WORLDMAP_TAG_FIELD);
		pOut.WriteInt16(shX);
		pOut.WriteInt16(shY);
		pOut.WriteInt8(WORLDMAP_CASTLE_LV);
		pOut.WriteInt32(0);
		pOut.WriteInt32(0);
		pOut.WriteInt8((sbyte)EMapObjState.IDLE);
		pOut.WriteInt32(0);								// shield end
		pOut.WriteInt32(0);								// scout shield end
	}

	// WC_Res.Data_Load: the food site, nobody gathering.
	private static void WorldMap_WriteRes(DataParser pOut)
	{
		pOut.WriteInt32(WORLDMAP_FOOD_IDX);
		pOut.WriteInt8((sbyte)EGatherKind.FOOD);
		pOut.WriteInt16(WORLDMAP_FOOD_X);
		pOut.WriteInt16(WORLDMAP_FOOD_Y);
		pOut.WriteInt8(WORLDMAP_FOOD_LV);
		pOut.WriteInt32(WORLDMAP_FOOD_AMOUNT);
		pOut.WriteInt8(0);								// corps gathering
		pOut.WriteInt8((sbyte)EMapObjState.IDLE);
	}
	#endregion
}

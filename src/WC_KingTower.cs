/*
 * Holds a king tower placed on the world map, together with the occupying guild details that are
 * fetched when it is clicked. WC_KingTower.Data_Load fills the position and occupant from the map
 * packet. Load_Click_Info requests the click details and, on reply code 3, fills the embedded
 * WC_KingTower_Click that Get_OccupyGuildName reads.
 */
using UnityEngine;

public class WC_KingTower_Click : MgrClass {
	public int nGID;
	public string strName;
	public string strTag;
	public EMapObjState eState;

	public Sync_Time pStime = new Sync_Time (true);

	public WC_KingTower_Click() {
	}

	/// <summary>
	/// Reads the guild ID, fixed-length name and tag, a start time and the state, in packet order.
	/// </summary>
	public void Data_Load (WC_KingTower pObj , DataParser pData) {
		nGID		=	pData.ReadInt32 ( ) ;
		strName		=	pData.ReadString ( 48 ) ;
		strTag		=	pData.ReadString ( 3 ) ;
		int nTime		=	pData.ReadInt32 ( );
		pStime.Set_Time ( nTime );
		eState		=	(EMapObjState)pData.ReadInt8 ( ) ;	
	}
}

public class WC_KingTower : MgrClass {
	public int nKTID;
	public int nToolIdx;
	public int nTileX;
	public int nTileY;
	public int nOGID;
	public string strOccupyGuildName;
	public string strOccupyGuildTag;
	public EMapObjState eState;
	public Sync_Time pSTime = new Sync_Time (true);

	public GameObject objLoad;
	public AssetPool pAC;
	public WC_KingTower_Click pClick = new WC_KingTower_Click ( );

	public WC_KingTower() {
	}

	/// <summary>
	/// Reads the tower ID, tool index, tile position, occupant guild ID, name and tag, a start time
	/// and the state, in that order.
	/// </summary>
	public void Data_Load(DataParser pData) {
		nKTID				=	pData.ReadInt32 ( ) ;
		nToolIdx				=	pData.ReadInt16 ( ) ;
		nTileX				=	pData.ReadInt16 ( ) ;
		nTileY				=	pData.ReadInt16 ( ) ;
		nOGID				=	pData.ReadInt32 ( ) ;
		strOccupyGuildName	=	pData.ReadString ( 48 ) ;
		strOccupyGuildTag	=	pData.ReadString ( 3 ) ;
		int nTime = pData.ReadInt32 ( );
		pSTime.Set_Time ( nTime );
		eState				=	(EMapObjState)pData.ReadInt8 ( ) ;
	}

	public void Set_Data() {
	}

	public void Destroy() {
		// Unblocks using Get_TileSize, so the cleared area matches the blocked one only while
		// nToolIdx is unchanged.
		m_pWCObj.Set_Block ( nTileX, nTileY, Get_TileSize ( ), false ) ;
		if ( objLoad != null ) {
			if ( pAC != null ) {
				pAC.Push ( objLoad ) ;
			} else {
				GameObject.Destroy ( objLoad ) ;
			}
			objLoad = null;
		}
	}

	/// <summary>
	/// Copies every map field from pKingTower into this instance. pClick is left untouched, and the
	/// pool is taken only when the source has one.
	/// </summary>
	public void Copy(WC_KingTower pKingTower) {
		nKTID			=	pKingTower.nKTID;
		nToolIdx			=	pKingTower.nToolIdx;
		nTileX			=	pKingTower.nTileX;
		nTileY			=	pKingTower.nTileY;
		nOGID			=	pKingTower.nOGID;
		strOccupyGuildName	=	pKingTower.strOccupyGuildName;
		strOccupyGuildTag	=	pKingTower.strOccupyGuildTag;
		pSTime.Set_Time ( pKingTower.pSTime.m_nTime );
		eState			=	pKingTower.eState;
		if ( pKingTower.pAC != null ) {
			pAC = pKingTower.pAC;
		}
	}

	private NetDelegate m_Load_Click_InfoCB;
	/// <summary>
	/// Sends the server number, the tower ID and 0. Codes 0, 1, 2 and 10 leave pClick unchanged,
	/// code 3 reloads it, and any other code shows the generic error; the stored callback runs in
	/// every case.
	/// </summary>
	public void Load_Click_Info ( NetDelegate pCB ) {
		m_Load_Click_InfoCB = pCB;
		object[] oData	={	m_pMgr.m_nServerNo
						,	nKTID
						,	0
						} ;
		m_pNet.PushCmd ( EProtocol.REQ_MAP_CLICK_INFO , true, oData , ( data , ushOutCode ) => {
			switch ( ushOutCode ) {
			case 0 :
			case 1 :
			case 2 :
				break;
			case 3 :
				pClick.Data_Load ( this , data.m_pData ) ;
				break ;
			case 10 :
				break ;
			default :
				m_pNet.Start_ErrorMsg_Base ( null );
				break;
			}
			m_Load_Click_InfoCB ( ushOutCode );
		}) ;
	}
	public string Get_OccupyGuildName() {
		// Reads the click details rather than strOccupyGuildName, so the result stays empty until
		// a click reply has filled a non-empty tag.
		if ( pClick != null && !string.IsNullOrEmpty ( pClick.strTag ) ) {
			return string.Format("[{0}]{1}" , pClick.strTag , pClick.strName ) ;
		}
		return string.Empty;
	}

	public int Get_TileSize() {
		// The king castle covers 4 tiles per side, the add-size kind 1 and every other kind 2.
		switch ( (EBuildName)nToolIdx ){
		case EBuildName.WORLD_KING_CASTLE:
			return 4;
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			return 1;
		}
		return 2;
	}

	public string Get_Pos() {
		return string.Format ( "</M> X:{0}, Y:{1}" , nTileX , nTileY ) ;
	}
}

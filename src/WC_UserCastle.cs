/*
 * Holds a player castle on the world map. Data_Load reads its record, including four timers. Copy
 * merges a newer record into this one and reports whether the displayed text changed. Destroy
 * frees the 2-by-2 footprint and releases the scene object.
 */
using System;
using UnityEngine;

public class WC_UserCastle : MgrClass {
	public long lUID;
	public string strOneLineMsg;
	public string strName;
	public int nGID;
	public string strTag;
	public int nTileX;
	public int nTileY;
	public int nLV;
	public EMapObjState eState;
	public GameObject objLoad;
	public AssetPool pAC;

	public Sync_Time pSTime = new Sync_Time (true);
	public Sync_Time pETime = new Sync_Time ( false );
	public Sync_Time pEShild_All_Time = new Sync_Time ( false );
	public Sync_Time pEShild_Scout_Time = new Sync_Time ( false );

	public WC_UserCastle() {
		objLoad = null;
	}

	/// <summary>
	/// Reads in packet order; the two shield timers follow the state byte, which comes after the
	/// start and end times.
	/// </summary>
	public void Data_Load(DataParser pData) {
		lUID				=	pData.ReadInt32	  ( ) ;
		strOneLineMsg	=	pData.ReadInfoString( ) ;
		strName			=	pData.ReadNameString( ) ;
		nGID			=	pData.ReadInt32	  ( ) ;
		strTag			=	pData.ReadString  ( 3 ) ;
		nTileX			=	pData.ReadInt16	  ( ) ;
		nTileY			=	pData.ReadInt16	  ( ) ;
		nLV				=	pData.ReadInt8	  ( ) ;
		int nTime		=	pData.ReadInt32	 ( );
		pSTime.Set_Time ( nTime );
		nTime			= pData.ReadInt32 ( );
		pETime.Set_Time ( nTime );
		eState			=	(EMapObjState)pData.ReadInt8	  ( ) ;

		nTime			=	pData.ReadInt32	 ( );
		pEShild_All_Time.Set_Time ( nTime );
		nTime			=	pData.ReadInt32 ( );
		pEShild_Scout_Time.Set_Time ( nTime );
	}

	/// <summary>
	/// Matches on tile and level only, ignoring owner and state.
	/// </summary>
	public bool Equals(WC_UserCastle pUser) {
		if ( nTileX == pUser.nTileX && nTileY == pUser.nTileY && nLV == pUser.nLV ) {
			return true;
		}
		return false;
	}

	public int Get_TileSize() {
		return 2;
	}

	/// <summary>
	/// Returns true only when the message, name or tag text differs. Guild ID, timers, state and
	/// pool are copied without affecting the result, while position and level are not copied. This
	/// instance's three strings must be set, since Equals is called on them.
	/// </summary>
	public bool Copy(WC_UserCastle pUser) {
		bool bChange = false;
		if ( false == strOneLineMsg.Equals ( pUser.strOneLineMsg ) ) {
			bChange = true;
			strOneLineMsg = pUser.strOneLineMsg;
		}
		if ( false == strName.Equals ( pUser.strName ) ) {
			bChange = true;
			strName = pUser.strName;
		}
		nGID		= pUser.nGID;
		if ( false == strTag.Equals ( pUser.strTag ) ) {
			bChange = true;
			strTag		= pUser.strTag;
		}
		pSTime = pUser.pSTime;
		pETime = pUser.pETime;
		pEShild_All_Time = pUser.pEShild_All_Time;
		pEShild_Scout_Time = pUser.pEShild_Scout_Time;
		eState		= pUser.eState;
		if ( pUser.pAC != null ) {
			pAC			= pUser.pAC;
		}
		return bChange;
	}

	/// <summary>
	/// The tiles are unblocked first; with a pool, the level effect is switched off before the
	/// object is pushed back.
	/// </summary>
	public void Destroy() {
		m_pWCObj.Set_Block ( nTileX, nTileY, Get_TileSize ( ), false ) ;
		if ( objLoad != null ) {
			if ( pAC != null ) {
				objLoad.GetComponent<WorldObj_User>().LvEff_SetActive(false);
				pAC.Push ( objLoad ) ;
			} else {
				objLoad.GetComponent<WorldObj_User>().LvEff_Destroy();
				GameObject.Destroy ( objLoad ) ;
			}
			objLoad = null;
		}
	}

	public string Get_Name( bool isGuildMark = true ) {
		// With an empty tag, or with isGuildMark false, only the bare name is returned.
		if ( strTag.Length > 0 && isGuildMark ) {
			return string.Format("[{0}]{1}" , strTag , strName ) ;
		}
		return strName;
	}

	public string Get_Pos() {
		return string.Format ( "</M> X:{0}, Y:{1}" , nTileX , nTileY ) ;
	}
}

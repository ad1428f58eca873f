/*
 * Models gatherable resource points on the world map together with the details fetched about them.
 * WC_Res is read from the map packet and maps its gather kind to a building-table index, a tile
 * size and an occupant limit. It requests two kinds of detail: click info goes into the embedded
 * WC_Res_Click, and a full WC_Res_Detail of area guilds, tax and gathering users is passed to a
 * callback. The remaining amount and the cooldown text are derived from the click info's start
 * time.
 */
using System.Collections.Generic;
using UnityEngine;

public class WC_Res_Click : MgrClass {
	public int nNowRes;
	public int nSpeed;
	public long lUID;
	public string strName;
	public string strTag;

	public Sync_Time pStime = new Sync_Time (true);

	public WC_Res_Click() {
	}

	/// <summary>
	/// Also writes the state into the parent resource point, because the click reply carries the
	/// state after the occupant data.
	/// </summary>
	public void Data_Load(WC_Res pObj , DataParser pData) {
		nNowRes		=	pData.ReadInt32 ( ) ;
		nSpeed		=	pData.ReadInt32 ( ) ;
		lUID		=	pData.ReadInt32 ( ) ;
		strName		=	pData.ReadString ( 48 ) ;
		strTag		=	pData.ReadString ( 3 ) ;
		int nTime	=	pData.ReadInt32 ( ) ;
		pStime.Set_Time ( nTime );
		pObj.eState	=	(EMapObjState)pData.ReadInt8 ( ) ;
	}

	/// <summary>
	/// Subtracts what has been gathered since the start time from the amount recorded at that time,
	/// with nSpeed scaled per 3,600,000 units of elapsed time. For example, 1000 left, speed 360
	/// and 3,600,000 elapsed give 640. Results below zero become 0.
	/// </summary>
	public int Get_GatherCnt() {
		int nCnt = nNowRes;
		nCnt -= (int)( pStime.Get_Time ( false ) * nSpeed / 3600000L ) ;
		if ( nCnt < 0 ) {
			nCnt = 0;
		}
		return nCnt;
	}
}

public class WC_Res : MgrClass {
	public int nIdx						;
	public EGatherKind	eResKind		;
	public int nTileX;
	public int nTileY;
	public int nLV;
	public int nGID						;
	public int nCorpsCnt				;
	public int nResCnt;
	public bool bReObjEff;
	public EMapObjState eState;

	public GameObject objLoad;
	public AssetPool pAC;

	public WC_Res() {
	}

	// 건물정보.
	public TBuildData pTBuild {
		// Returns null for any kind that Get_ToolIdx does not map. pTUp, Get_ResType and the name
		// methods index into the result, so they need a mapped kind.
		get {
			int nToolIdx = Get_ToolIdx ( );
			if ( nToolIdx < 0 ) {
				return null;
			}
			return m_pTool.m_apBuild[nToolIdx];
		}
	}
	public TBuildUpgradeData pTUp { get { return pTBuild.apUpgrade[nLV]; } }

	public int Get_ResCnt() {
		// pClick is created with the object, so this branch is taken unless pClick has been set to
		// null; the table value is the fallback.
		if ( pClick != null ) {
			return pClick.Get_GatherCnt ( );
		}
		return pTBuild.apUpgrade[nLV].anValue[ 1 ];
	}

	public string Get_ResCnt_ToString() {
		EResItem eResType = Get_ResType();
		// For kinds whose numeric value is above 4 and that are in cooldown, the text shows the
		// remaining cooldown instead of an amount.
		if ( (int)eResKind > 4 && eState == EMapObjState.COOL && pClick != null ) {
			return string.Concat(
									"</T> "
								,	m_pStr.Get_Time ( 0 , Get_Last_CoolTime ( ) )
								) ;
		}
		// Each resource type gets its own prefix marker followed by the comma-formatted remaining
		// amount; unlisted types give an empty string.
		switch ( eResType ) {
		case EResItem.FOOD:
			return string.Concat (
								"</F> "
							,	m_pUtil.CommaValue( Get_ResCnt() )
							);
		case EResItem.WOOD:
			return string.Concat (
								"</W> "
							,	m_pUtil.CommaValue( Get_ResCnt() )
							);
		case EResItem.STONE:
			return string.Concat (
								"</S> "
							,	m_pUtil.CommaValue( Get_ResCnt() )
							);
		case EResItem.IRON:
			return string.Concat (
								"</I> "
							,	m_pUtil.CommaValue( Get_ResCnt() )
							);
		case EResItem.REVERT_CASHPOINT:
			return string.Concat (
								"</RC> "
							,	m_pUtil.CommaValue( Get_ResCnt() )
							) ;
		case EResItem.CASHPOINT:
			return string.Concat (
								"</C> "
							,	m_pUtil.CommaValue( Get_ResCnt() )
							);
		}
		return string.Empty;
	}

	public long Get_Last_CoolTime() {
		// Super kinds count down from the manager's large cooldown and the rest from the normal
		// one, minus the time elapsed since the click info's start.
		switch ( eResKind ) {
		case EGatherKind.SUPER_FOOD:
		case EGatherKind.SUPER_WOOD:
		case EGatherKind.SUPER_STONE:
		case EGatherKind.SUPER_IRON:
			return m_pMgr.m_nCoolTime_Big - pClick.pStime.Get_Time ( true ) ;
		}
		return m_pMgr.m_nCoolTime_Normal - pClick.pStime.Get_Time ( true ) ;
	}

	// 건물 이름 정보
	public string Get_Name( bool isColored = false ) {
		// A positive owner ID in the click info means the point is occupied, so the occupant's
		// name, tagged when a tag exists, replaces the building name.
		if ( pClick != null && pClick.lUID > 0) {
			if ( pClick.strTag.Length > 0 ) {
				return string.Format("[{0}]{1}" , pClick.strTag , pClick.strName ) ;
			}
			return string.Format("{0}" , pClick.strName ) ;
		}else {
			if ( isColored )
				// 미점유 시설
				return  Get_ObjNameColored( );
			else
				return  Get_ObjName( );
		}
	}

	public string Get_ObjName() {
		return string.Format ( "{0} Lv.{1}" , pTBuild.strName , nLV );
	}

	public string Get_ObjNameColored() {
		return string.Format("{0} <color=#9FC93C>Lv.{1}</color>", pTBuild.strName, nLV);
	}

	public string Get_Pos() {
		return string.Format ( "</M> X:{0}, Y:{1}" , nTileX , nTileY ) ;
	}

	public EResItem Get_ResType() {
		return (EResItem)pTBuild.apUpgrade[nLV].anValue[0];
	}

	public void Data_Load(DataParser pData) {
		nIdx			=	pData.ReadInt32	( ) ;
		eResKind		=	(EGatherKind)pData.ReadInt8     ( ) ;
		nTileX		=	pData.ReadInt16	( ) ;
		nTileY		=	pData.ReadInt16	( ) ;
		nLV			=	pData.ReadInt8		( ) ;
		// The same 32-bit value is stored in both nGID and nResCnt.
		nGID			= nResCnt	=	pData.ReadInt32 ( ) ;
		nCorpsCnt	=	pData.ReadInt8		( ) ;
		eState		=	(EMapObjState)pData.ReadInt8		( ) ;
	}

	/// <summary>
	/// Copies from pRes into this instance; pClick and bReObjEff are left as they are.
	/// </summary>
	public void CopyTo(WC_Res pRes) {
		nIdx			=	pRes.nIdx;
		eResKind		=	pRes.eResKind;
		nTileX		=	pRes.nTileX;
		nTileY		=	pRes.nTileY;
		nLV			=	pRes.nLV;
		nGID			=	nResCnt =	pRes.nGID	;
		nCorpsCnt	=	pRes.nCorpsCnt;
		eState		=	pRes.eState;
		// 에셋 정보는 Clone인경우에만 전달해준다.
		if ( pRes.pAC != null ) {
			pAC = pRes.pAC;
		}
	}

	public int Get_ToolIdx() {
		// The returned numbers are indices into the building table read by pTBuild; -1 marks an
		// unmapped kind.
		switch ( eResKind ) {
		case EGatherKind.FOOD:
			return 22;
		case EGatherKind.WOOD:
			return 23;
		case EGatherKind.STONE:
			return 24;
		case EGatherKind.IRON:
			return 25;
		case EGatherKind.REVERT_CASHPOINT:
			return 38;
		case EGatherKind.SUPER_FOOD:
			return 26;
		case EGatherKind.SUPER_WOOD:
			return 27;
		case EGatherKind.SUPER_STONE:
			return 28;
		case EGatherKind.SUPER_IRON:
			return 29;
		default:
			return -1;
		}
	}

	public bool Equals(WC_Res pRes) {
		// Matches on tile and level, but never when the other point is in cooldown.
		if ( nTileX == pRes.nTileX && nTileY == pRes.nTileY && nLV == pRes.nLV ) {
			//쿨다운일경우 같으면 날린다.
			if ( pRes.eState != EMapObjState.COOL ) {
				return true;
			}
		}
		return false;
	}

	public int Get_TileSize() {
		// Super points cover 3 tiles per side, and the others cover 1.
		switch ( eResKind ) {
		case EGatherKind.SUPER_FOOD:
		case EGatherKind.SUPER_WOOD:
		case EGatherKind.SUPER_STONE:
		case EGatherKind.SUPER_IRON:
			return 3;
		}
		return 1;
	}

	public void Destroy() {
		m_pWCObj.Set_Block ( nTileX, nTileY, Get_TileSize ( ), false ) ;
		if ( objLoad != null ) {
			if ( pAC != null ) {
				pAC.Push ( objLoad ) ;
				objLoad.GetComponent<WorldObj_Res>().LvEff_SetActive(false);
			} else {
				objLoad.GetComponent<WorldObj_Res>().LvEff_Destroy();
				GameObject.Destroy ( objLoad ) ;
			}
			objLoad = null;
		}
	}

	public EBuildName Get_BuildIdx(){
		// Any kind not listed, including FOOD, falls back to the food product building.
		switch ( eResKind ) {
		case EGatherKind.WOOD:
			return EBuildName.WORLD_PRODUCT_WOOD;
		case EGatherKind.STONE:
			return EBuildName.WORLD_PRODUCT_STONE;
		case EGatherKind.IRON:
			return EBuildName.WORLD_PRODUCT_IRON;
		case EGatherKind.REVERT_CASHPOINT:
			return EBuildName.WORLD_PRODUCT_REVERT_CASHPOINT;
		case EGatherKind.SUPER_FOOD:
			return EBuildName.WORLD_BIG_PRODUCT_FOOD;
		case EGatherKind.SUPER_WOOD:
			return EBuildName.WORLD_BIG_PRODUCT_WOOD;
		case EGatherKind.SUPER_STONE:
			return EBuildName.WORLD_BIG_PRODUCT_STONE;
		case EGatherKind.SUPER_IRON:
			return EBuildName.WORLD_BIG_PRODUCT_IRON;
		}
		return EBuildName.WORLD_PRODUCT_FOOD;
	}

	public int Max_User_Cnt() {
		// Big product buildings allow 5 gathering users, and the others allow 1.
		switch ( Get_BuildIdx ( ) ) {
		case EBuildName.WORLD_BIG_PRODUCT_FOOD :
		case EBuildName.WORLD_BIG_PRODUCT_WOOD:
		case EBuildName.WORLD_BIG_PRODUCT_STONE:
		case EBuildName.WORLD_BIG_PRODUCT_IRON:
			return 5;
		}
		return 1;
	}

	// Protocol 정의
	private NetDelegate m_Load_Click_InfoCB;
	private OneParamDelegate m_Load_Detail_InfoCB;

	public WC_Res_Click pClick = new WC_Res_Click ( ) ;
	public void Load_Click_Info(NetDelegate pCB) {
		m_Load_Click_InfoCB = pCB;
		object[] oData={m_pMgr.m_nServerNo , nIdx , 0} ;
		// Code 1 is success: pClick is reloaded and, when it names an owner, the corps count is
		// raised to at least 1. Codes 0, 2 and 10 do nothing and other codes show the generic
		// error; the callback runs every time.
		m_pNet.PushCmd ( EProtocol.REQ_MAP_CLICK_INFO , true, oData , ( data , ushOutCode ) => {
			switch ( ushOutCode ) {
			case 0 :
				break ;
			case 1 :
				// 성공
				pClick.Data_Load( this , data.m_pData ) ;
				if ( nCorpsCnt < 1 && pClick.lUID > 0 ) {
					nCorpsCnt = 1;
				}
				break ;
			case 2 :
			case 10 :
				// 지도 밖,존재 하지 않음
				break ;
			default :
				// 실패
				m_pNet.Start_ErrorMsg_Base ( null ) ;
				break ;
			}
			m_Load_Click_InfoCB ( ushOutCode );
		}) ;
	}

	public void Load_Detail_Info(OneParamDelegate pCB) {
		m_Load_Detail_InfoCB = pCB;
		object[] oData = { m_pMgr.m_nServerNo , nIdx };
		WC_Res_Detail pInfo = new WC_Res_Detail () ;
		// Only code 1 passes the loaded detail to the callback and returns early, after setting
		// the corps count to the number of users; every other path passes null.
		m_pNet.PushCmd ( EProtocol.REQ_MAP_POP_DETAIL , true , oData , ( data , ushOutCode )=> {
			switch ( ushOutCode ) {
			case 0 :
				break;
			case 1 :
				// 성공
				pInfo.Load_Data ( data.m_pData ) ;
				nCorpsCnt = pInfo.listUser.Count;
				m_Load_Detail_InfoCB ( pInfo ) ;
				return ;
			case 2 :
				break;
			default:
				m_pNet.Start_ErrorMsg_Base( null ) ;
				break;
			}
			m_Load_Detail_InfoCB( null );
		}) ;
	}
}

public class WC_Res_User : MgrClass {
	public long lUID;
	public long lImgIdx;
	public string strName;
	public int nArmyCnt;
	public int nWeight;
	public int nSpeed;

	public Sync_Time pStime = new Sync_Time (true);

	public WC_Res_User() {
	}

	/// <summary>
	/// Reads fields in packet order; the speed comes after the start time.
	/// </summary>
	public void Load_Data(DataParser pData) {
		lUID		=	pData.ReadInt32 ( ) ;
		lImgIdx		=	pData.ReadInt64 ( ) ;
		strName		=	pData.ReadString ( 48 ) ;
		nArmyCnt	=	pData.ReadInt32 ( ) ;
		nWeight		=	pData.ReadInt32 ( ) ;
		int nTime	=	pData.ReadInt32 ( ) ;
		pStime.Set_Time ( nTime );
		nSpeed		=	pData.ReadInt32 ( ) ;
	}

	public int Get_GatherCnt(EGatherKind eResKind) {
		int nCnt = 0;
		// Combines the user's speed times 10 with a per-kind table value, then scales the result
		// per 36,000,000 units of elapsed time. For example, speed 100 and a table value of 500
		// give 1500, and 36,000,000 elapsed gives a count of 1500.
		long lSpeed = nSpeed * 10L + m_pMula.GATHER_PER_10HOUR[(int)eResKind];
		nCnt += (int)( pStime.Get_Time ( false ) * lSpeed / 36000000L ) ;
		return nCnt;
	}
}

public class WC_Res_Detail : MgrClass {
	public int nTax;
	public List<WC_Area_Guild> listArea = new List<WC_Area_Guild> ( );
	public List<WC_Res_User> listUser = new List<WC_Res_User> ( );

	public WC_Res_Detail() {
	}

	/// <summary>
	/// Clears both lists first, then always reads 4 guild slots and 5 user slots so the parser
	/// stays aligned; only slots with a positive ID are kept.
	/// </summary>
	public void Load_Data(DataParser pData) {
		listArea.Clear ( );
		for ( int i = 0 ; i < 4 ; i++ ) {
			WC_Area_Guild pGuild = new WC_Area_Guild ( ) ;
			pGuild.Load_Data ( pData );
			if ( pGuild.nGID > 0 ) {
				listArea.Add ( pGuild );
			}
		}
		nTax = pData.ReadInt32 ( ) ;
		listUser.Clear ( );
		for ( int i = 0 ; i < 5 ; i++ ) {
			WC_Res_User pUser = new WC_Res_User ( ) ;
			pUser.Load_Data ( pData );
			if ( pUser.lUID > 0 ) {
				listUser.Add ( pUser );
			}
		}
	}
}

/*
 * Holds one guild building on the world map as read from a server packet, and derives its
 * footprint, surrounding area, current defense and display text from that data. Data_Load reads
 * the guild header and then hands the building block to Load_GuildBuild. The recovery reply in
 * Cure reuses Load_GuildBuild, so both packets must keep the same field order. Destroy clears the
 * occupied tiles and then pools or destroys the loaded scene object.
 */
using UnityEngine;

public class WC_GuildBuild : MgrClass {
	public int nGBID;
	public int nToolIdx;
	public int nTileX;
	public int nTileY;
	public int nGID;
	public string strGuildName;
	public string strTag;
	public int nDefMinues;
	public bool bDot;
	public EMapObjState eState;
	public long lMark;
	public int nEventHP;

	public Sync_Time pSTime = new Sync_Time (true);
	public Sync_Time pETime = new Sync_Time (false);

	public GameObject objLoad;
	public AssetPool pAC;

	public WC_GuildBuild() {
	}

	/// <summary>
	/// Indexes the building table by nToolIdx, so nToolIdx must already be loaded.
	/// </summary>
	public TBuildData pTBuild { get { return m_pTool.m_apBuild[nToolIdx]; } }

	/// <summary>
	/// Reads fields in the exact order the packet carries them; reordering would misalign every
	/// later read.
	/// </summary>
	public void Data_Load(DataParser pData) {
		nGID = pData.ReadInt32 ( ) ;
		strGuildName = pData.ReadString ( 48 ) ;
		strTag = pData.ReadString ( 3 ) ;
		Load_GuildBuild (pData);
		eState = (EMapObjState)pData.ReadInt8 ( ) ;
		lMark = pData.ReadInt64 ( ) ;
		nEventHP = pData.ReadInt32 ( ) ;
	}

	public int Get_TileSize() {
		switch ( (EBuildName)nToolIdx ){
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			return 1;
		}
		return 2;
	}

	/// <summary>
	/// Side length of the square zone around the building used by IS_Area, which centers it on the
	/// footprint.
	/// </summary>
	public int Get_AreaSize() {
		switch ( (EBuildName)nToolIdx ){
		case EBuildName.WORLD_GUILD_MAIN:
			return 12;
		case EBuildName.WORLD_GUILD_SAVE_ARMY:
			return 6;
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			return 5;
		}
		return 2;
	}

	/// <summary>
	/// Holds the part of the layout shared by a full map load and the recovery reply.
	/// </summary>
	public void Load_GuildBuild(DataParser pData) {
		nGBID = pData.ReadInt32 ( ) ;
		nToolIdx = pData.ReadInt16 ( ) ;
		nTileX = pData.ReadInt16 ( ) ;
		nTileY = pData.ReadInt16 ( ) ;
		nDefMinues = pData.ReadInt32 ( ) ;
		int nTime = pData.ReadInt32 ( ) ;
		pSTime.Set_Time (nTime);
		nTime = pData.ReadInt32 ( ) ;
		pETime.Set_Time (nTime);
		bDot = pData.ReadBoolean ( ) ;
	}

	/// <summary>
	/// Copies state from pBuild into this instance; guild ID, name, tag, mark and event HP are left
	/// as they are.
	/// </summary>
	public void Copy(WC_GuildBuild pBuild) {
		nGBID = pBuild.nGBID;
		nToolIdx = pBuild.nToolIdx;
		nTileX = pBuild.nTileX;
		nTileY = pBuild.nTileY;
		nDefMinues = pBuild.nDefMinues;
		pSTime.Set_Time ( pBuild.pSTime.m_nTime );
		pETime.Set_Time ( pBuild.pETime.m_nTime );
		bDot = pBuild.bDot;
		eState = pBuild.eState;
		// 에셋 정보는 Clone인경우에만 전달해준다.
		if ( pBuild.pAC != null ) {
			pAC = pBuild.pAC;
		}
	}

	public int Get_MaxDef() {
		switch ( (EBuildName)nToolIdx ){
		case EBuildName.WORLD_GUILD_MAIN:
			return 3500;
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			return 1200;
		}
		return 3000;
	}

	public int Get_Def() {
		// Starts from the maximum for the building kind less the stored deficit; for example, the
		// default kind's 3000 with nDefMinues 400 gives 2600.
		int nDef = Get_MaxDef() - nDefMinues;

		int nUpgradeSec = (int)pETime.Get_RunOut_OverTime_Sec();
		// Positive when the end time is later than the start time, which switches on the loss
		// term.
		int nDamageSec = pETime.m_nTime - pSTime.m_nTime;

		if (nDamageSec>0) {
			int nNowDam = nDamageSec;
			//서버의 시간에 대한 이상 현상..
			int nNext = (int)pETime.Get_Time(true);
			if ( nNext > 0 ) {
				nNowDam = (int)pSTime.Get_Time(true);
			}
			// Table entry 54 is treated as an amount per 3600 seconds; with 360 and 100 seconds
			// the loss is 360 / 3600 * 100 = 10.
			int nDec = (int)((int)m_pTool.m_alEtcValue[ 54 ]/ 3600f*nNowDam);
			nDef -= nDec;
		}

		// Entry 55 is scaled the same way over the seconds from Get_RunOut_OverTime_Sec and is
		// added back.
		int nUp = (int)((int)m_pTool.m_alEtcValue[ 55 ] / 3600f * nUpgradeSec);
		nDef += nUp;

		//가드설정.
		if ( nDef > Get_MaxDef ( ) ) {
			nDef = Get_MaxDef ( ) ;
		}else if ( nDef < 1 ) {
			nDef = 0;
		}
		return nDef;
	}

	/// <summary>
	/// Two buildings match when they sit on the same tile, whatever their other fields.
	/// </summary>
	public bool Equals(WC_GuildBuild pUser) {
		if ( nTileX == pUser.nTileX && nTileY == pUser.nTileY ) {
			return true;
		}
		return false;
	}

	public void Destroy() {
		// Clears the blocked tiles before releasing the object, using the size from Get_TileSize.
		m_pWCObj.Set_Block ( nTileX, nTileY, Get_TileSize ( ), false ) ;
		if ( objLoad != null ) {
			if ( pAC != null ) {
				objLoad.GetComponent<WorldObj_Guild>().LvEff_SetActive(false);
				pAC.Push ( objLoad ) ;
			} else {
				objLoad.GetComponent<WorldObj_Guild>().LvEff_Destroy();
				GameObject.Destroy ( objLoad ) ;
			}
			objLoad = null;
		}
	}

	public int Get_Cure_Price(int nMode) {
		if ( nMode == 1 ) {
			//조금
			return (int)m_pTool.m_alEtcValue[ 52 ];
		}
		//전체
		return (int)m_pTool.m_alEtcValue[ 53 ];
	}

	NetDelegate m_CureCB;
	/// <summary>
	/// The request carries the mode and this building's ID. The stored callback runs after the
	/// switch on success and on failure alike.
	/// </summary>
	public void Cure(int nMode , NetDelegate pCB ) {
		m_CureCB = pCB;
		object[] oData = { nMode , nGBID } ; // 회복 모드 ( 0-전체, 1-일부 )
		m_pNet.PushCmd ( EProtocol.REQ_ALLIANCE_BUILD_RECOVERY , true , oData , (data , ushOutCode ) => {
			switch ( ushOutCode ) {
			case 0:// 정상 처리
				// On success the reply carries guild points, then cash, then the building block,
				// read in that order.
				m_pUser.m_pGuild.m_lPoint		=	data.m_pData.ReadInt64( );
				m_pUser.Load_Cash(data.m_pData);
				Load_GuildBuild(data.m_pData);
				// Pushes the refreshed values into the entry with the same ID in the guild's
				// building list, if one exists.
				WC_GuildBuild pGBuild = m_pUser.m_pGuild.Search_Build_BID ( nGBID ) ;
				if ( pGBuild != null ) {
					pGBuild.Copy ( this ) ;
				}
				break;
			default:
				m_pNet.Start_ErrorMsg_Base ( null ) ;
				break;
			}
			m_CureCB ( ushOutCode ) ;
		}) ;
	}

	public bool IS_Area(int nX , int nY) {
		int nMySize = Get_TileSize ( );
		// This is the margin on each side of the footprint. For example, the main building has
		// area 12 and size 2, which gives a margin of 5, so X must lie from nTileX-5 up to but not
		// including nTileX+7.
		int nLeft = ( Get_AreaSize() - nMySize ) / 2;
		if ( nX < nTileX - nLeft || nX >= nTileX + nMySize + nLeft ) {
			return false;
		}
		if ( nY < nTileY - nLeft || nY >= nTileY + nMySize + nLeft ) {
			return false;
		}
		return true;
	}

	public string Get_Name() {
		return string.Format("[{0}]{1}" ,strTag , m_pTool.m_apBuild[nToolIdx].strName);
	}

	public string Get_Pos() {
		return string.Format ( "</M> X:{0}, Y:{1}" , nTileX , nTileY ) ;
	}
}

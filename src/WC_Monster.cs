/*
 * Holds a monster on the world map, with a body object and an optional character object that are
 * each tied to their own pool. Data_Load reads the map record. Load_Click_Info fetches area guild
 * and experience details into WC_Mon_Click and opens the monster info screen. Destroy releases the
 * tiles and the objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class WC_Monster : MgrClass {
	public int nDID;
	public int nLV;
	public int nIdx;
	public int nTileX;
	public int nTileY;
	public int nHP;
	public EMapObjState eState;
		
	public GameObject objLoadChar;
	public AssetPool pACChar;

	public GameObject objLoad;
	public AssetPool pAC;
	public WC_Mon_Click pClick = new WC_Mon_Click ( ) ;

	public WC_Monster() {
	}

	/// <summary>
	/// bEvent must match the record kind, because event records carry an extra Int16 HP before the
	/// state; a wrong flag shifts every later read.
	/// </summary>
	public void Data_Load(bool bEvent , DataParser pData) {
		nDID		=	pData.ReadInt32 ( ) ;
		nLV		=	pData.ReadInt8 ( ) ;
		nIdx		=	pData.ReadInt16 ( ) ;
		nTileX		=	pData.ReadInt16 ( ) ;
		nTileY		=	pData.ReadInt16 ( ) ;
		if ( bEvent ) {
			nHP = pData.ReadInt16 ( ) ;
		}
		eState		=	(EMapObjState)pData.ReadInt8 ( ) ;
	}

	/// <summary>
	/// Copies from pMon into this instance; asset pools are taken only when the source has them.
	/// </summary>
	public void CopyTo(WC_Monster pMon) {
		nDID = pMon.nDID;
		nLV = pMon.nLV;
		nIdx = pMon.nIdx;
		nTileX = pMon.nTileX;
		nTileY = pMon.nTileY;
		nHP = pMon.nHP;
		eState = pMon.eState;
		// 에셋 정보는 Clone인경우에만 전달해준다.
		if ( pMon.pAC != null ) {
			pAC = pMon.pAC;
		}
		if ( pMon.pACChar != null ) {
			pACChar = pMon.pACChar;
		}
	}

	/// <summary>
	/// Matches on tile and level only.
	/// </summary>
	public bool Equals(WC_Monster pMon) {
		if ( nTileX == pMon.nTileX && nTileY == pMon.nTileY&& nLV == pMon.nLV ) {
			return true;
		}
		return false;
	}

	public int Get_TileSize() {
		// IDs below the manager's event-monster threshold occupy 2 tiles per side, and the rest
		// occupy 1.
		if ( nDID < m_pMgr.EVENTMON_BLOCK_START ) {
			return 2;
		}
		return 1;
	}

	public void Destroy() {
		m_pWCObj.Set_Block ( nTileX, nTileY, Get_TileSize ( ), false ) ;
		if ( objLoad != null ) {
			if ( pAC != null ) {
				if ( null != objLoadChar ) {
					// Detaches the character from the body before pooling, so each object goes
					// back to its own pool separately.
					objLoadChar.transform.SetParent ( null ) ;
					if ( null != pACChar ) {
						pACChar.Push ( objLoadChar ) ;
					}
					objLoadChar = null;
				}
				objLoad.GetComponent<WorldObj_Mon>().LvEff_SetActive(false);
				pAC.Push ( objLoad ) ;
			} else {
				objLoad.GetComponent<WorldObj_Mon>().LvEff_Destroy();
				GameObject.Destroy ( objLoad ) ;
			}
			objLoad = null;
		}
	}

	NetDelegate m_Load_Click_InfoCB;

	public void Load_Click_Info(NetDelegate pCB) {
		m_Load_Click_InfoCB = pCB;
		object[] oData={m_pMgr.m_nServerNo , nDID , 0} ;
		// Code 0 is success: the details are loaded, the info screen is opened and it is given
		// this monster. Codes 1, 2 and 10 do nothing and other codes show the generic error; the
		// callback runs every time.
		m_pNet.PushCmd ( EProtocol.REQ_MAP_CLICK_INFO , true, oData , ( data , ushOutCode ) => {
			switch ( ushOutCode ) {
			case 0 :
				pClick.Data_Load ( data.m_pData ) ;
				m_pInter.State_Change ( EInterState.Inter_World_Mon_Info ,false ) ;
				m_pInter.m_tfNowInter.GetComponent<Inter_World_Mon_Info>().Set_Data ( this ) ;
				break ;
			case 1 :
			case 2 :
			case 10 :
				break ;
			default :
				m_pNet.Start_ErrorMsg_Base ( null ) ;
				break ;
			}
			m_Load_Click_InfoCB( ushOutCode );
		}) ;
	}
}

public class WC_Mon_Click : MgrClass {
	public int nExp;
	public List<WC_Area_Guild> listArea = new List<WC_Area_Guild> ( );
	public bool bExist;

	public WC_Mon_Click() {
	}

	public void Data_Load(DataParser pData) {
		// Always reads all 4 guild records so the parser reaches nExp. Zero IDs are skipped, and
		// because listArea is not cleared here, a guild already listed from an earlier load is not
		// added again.
		for ( int i = 0 ; i < 4 ; i++ ) {
			WC_Area_Guild pGuild = new WC_Area_Guild ( ) ;
			pGuild.Load_Data ( pData );
			if ( pGuild.nGID > 0 ) {
				bExist = false;
				for ( int j = 0 ; j < listArea.Count ; j++ ) {
					if ( listArea[j].nGID == pGuild.nGID ) {
						bExist = true;
						break;
					}
				}
				if ( bExist == false ) {
					listArea.Add ( pGuild );
				}
			}
		}
		nExp = pData.ReadInt32 ( ) ;
	}
}

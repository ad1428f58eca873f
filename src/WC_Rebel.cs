/*
 * Holds a rebel unit on the world map. Data_Load reads its record in packet order, and Destroy
 * frees its fixed 2-by-2 footprint and returns or destroys the scene object.
 */
using System;
using UnityEngine;

public class WC_Rebel : MgrClass {
	public int nIdx;
	public sbyte byLV;
	public Int16 shKind;
	public int nTileX;
	public int nTileY;
	public EMapObjState eState;

	public GameObject objLoad;
	public AssetPool pAC;

	public WC_Rebel() {
	}

	public void Data_Load(DataParser pData) {
		nIdx			=	pData.ReadInt32	( ) ;	
		byLV			=	pData.ReadInt8		( ) ;	
		shKind		=	pData.ReadInt16	( ) ;	
		nTileX		=	pData.ReadInt16	( ) ;	
		nTileY		=	pData.ReadInt16	( ) ;	
		eState		=	(EMapObjState)pData.ReadInt8 ( ) ;	
	}

	/// <summary>
	/// With no pool the object is destroyed instead of being returned to a pool.
	/// </summary>
	public void Destroy() {
		// The tiles are unblocked with the same size Get_TileSize reports for placement.
		m_pWCObj.Set_Block ( nTileX, nTileY, Get_TileSize ( ), false ) ;
		if ( objLoad != null ) {
			if ( pAC != null ) {
				pAC.Push ( objLoad ) ;
			} else {
				UnityEngine.Object.Destroy ( objLoad ) ;
			}
			objLoad = null;
		}
	}

	public int Get_TileSize() {
		return 2;
	}

	// 출력 텍스트 -----------------
	public string Get_Pos() {
		return string.Format ( "</M> X:{0}, Y:{1}" , nTileX , nTileY ) ;
	}
}

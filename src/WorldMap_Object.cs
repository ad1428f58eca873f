/*
 * Keeps the world map's objects in step with the server and the camera. The tile window around the
 * camera is requested from the server, and the reply is merged into per-type lists. Eight endless
 * coroutines then turn pending entries into pooled scene objects, at most one per type between
 * yields. Each object type moves from a pending list to an active list once it has a scene object.
 * A scratch removal list, filled before each request and pruned as the reply is read, lets
 * whatever the server did not send again be removed. Update either applies a one-time initial
 * camera placement or calls Check_LoadTile, which reloads once the camera drifts far enough from
 * the last load centre.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class WorldMap_Object : Mgr
{	
	/// <summary>
	/// Grid overlay that takes alliance areas from Load_GuildBuild, is reset after every Set_Block,
	/// and handles the selection and visibility toggles.
	/// </summary>
	[SerializeField] private ScreenQuadGrid m_pGrid;
	/// <summary>
	/// Parent transforms, one per object type. New instances are created under them, and
	/// Check_Auto_Select scans their active children to find an object on a tile.
	/// </summary>
	[SerializeField] private Transform m_tfUserCastleList;
	[SerializeField] private Transform m_tfGuildBuildList;
	[SerializeField] private Transform m_tfMonsterList;
	[SerializeField] private Transform m_tfResList;
	[SerializeField] private Transform m_tfExpList;
	[SerializeField] private Transform m_tfCorpsList;
	[SerializeField] private Transform m_tfKingTowerList;
	[SerializeField] private Transform m_tfRebelList;
	[SerializeField] private World_Eff m_pWorldEff;

	[HideInInspector] public int NONE_BLOCK = -99;
	[HideInInspector] public int BLOCK = 0;
	[HideInInspector] public int NONE_BLOCK_OBJECT = -1;
	
	// Item : Object 
	private List<WC_UserCastle> m_listLoadUser = new List<WC_UserCastle>();
	/// <summary>
	/// Pending lists hold entries received from the server but not yet given a scene object.
	/// Loaders take entries from the end, so the Add_* methods append a priority entry and insert
	/// all others at the front.
	/// </summary>
	private List<WC_GuildBuild> m_listLoadGuild = new List<WC_GuildBuild>();
	private List<WC_Monster> m_listLoadMonster = new List<WC_Monster>();
	private List<WC_Res> m_listLoadRes = new List<WC_Res>();
	private List<WC_Corps> m_listLoadCorps = new List<WC_Corps>();
	private List<WC_Explore> m_listLoadExp = new List<WC_Explore>();
	private List<WC_KingTower> m_listLoadKingTower = new List<WC_KingTower>();
	private List<WC_Rebel> m_listLoadRebel = new List<WC_Rebel>();
	/// <summary>
	/// Scratch lists for Load_MapInfo. They are filled with entries outside the requested window
	/// and pruned for each entry the reply contains; the entries still listed are then removed.
	/// </summary>
	private List<WC_UserCastle> m_listRemoveUser = new List<WC_UserCastle>();
	private List<WC_GuildBuild> m_listRemoveGuild = new List<WC_GuildBuild>();
	private List<WC_Monster> m_listRemoveMonster = new List<WC_Monster>();
	private List<WC_Res> m_listRemoveRes = new List<WC_Res>();
	private List<WC_Corps> m_listRemoveCorps = new List<WC_Corps>();
	private List<WC_Explore> m_listRemoveExp = new List<WC_Explore>();
	private List<WC_KingTower> m_listRemoveKingTower = new List<WC_KingTower>();
	private List<WC_Rebel> m_listRemoveRebel = new List<WC_Rebel>();
	/// <summary>
	/// Active lists hold entries whose scene object has been created. Remove and Add methods search
	/// them before the pending lists, and only active entries are destroyed with their scene object
	/// in most paths.
	/// </summary>
	private List<WC_UserCastle> m_listUser = new List<WC_UserCastle>();
	private List<WC_GuildBuild> m_listGuild = new List<WC_GuildBuild>();
	private List<WC_Monster> m_listMonster = new List<WC_Monster>();
	private List<WC_Res> m_listRes = new List<WC_Res>();
	private List<WC_Corps> m_listCorps = new List<WC_Corps>();
	private List<WC_Explore> m_listExp = new List<WC_Explore>();
	private List<WC_KingTower> m_listKingTower = new List<WC_KingTower>();
	private List<WC_Rebel> m_listRebel = new List<WC_Rebel>();

	// etc
	private Vector3	m_v3CamPos;
	/// <summary>
	/// Reload threshold measured in tiles, taken from a tool table value. Check_LoadTile compares
	/// camera drift against it and doubles it while the camera is moving.
	/// </summary>
	private float m_fReLoadDis{ get { return m_pTool.m_alEtcValue[34]; } }
	/// <summary>
	/// Callback for Load_MapInfo. The reply handler reads this field when the reply arrives, so it
	/// invokes whatever the most recent call stored, not necessarily the callback passed with that
	/// request.
	/// </summary>
	private NetDelegate m_Load_MapInfoCB;
	/// <summary>
	/// When true, Add_UserCastle ignores the player's own castle, Load_UserCastle sets no block for
	/// it, and Loading_User skips its priority pass. It is set through No_MyCastle.
	/// </summary>
	private bool m_bNoLoadMyCastle;
	private NetDelegate m_SearchCB;

	/// <summary>
	/// Byte grid of 1200 by 1200 tiles, the same bounds IS_BuildBlock enforces. Set_Block and
	/// IS_Block work on the aubyBlock grid reached through m_pWCObj, where 1 marks a tile taken by
	/// a map object.
	/// </summary>
	public byte[,] aubyBlock = new byte[(int)(1200.0f), (int)(1200.0f)];


	private void Awake()
	{
		// Runs in Awake, so the manager holds this reference before any Start method in the scene
		// runs.
		m_pMgr.m_pFieldMgr = this;
	}

	private void OnEnable()
	{
		// Restarts the loaders each time the object is enabled, because Unity stops a component's
		// coroutines when its game object is deactivated.
		Coroutine_Start();
	}

	private void Start()
	{
		m_pSnd.PlayBgSound(1);
	}

	private void Coroutine_Start()
	{
		if (Debug.isDebugBuild) Debug.LogWarning("<-- WorldMap_Object Coroutine_Start!");

		// Stopping first prevents two copies of a loader from running, which would double the
		// per-frame work on the same pending list.
		StopAllCoroutines();
		// Each loader loops forever and yields at least once per pass, so every type creates at
		// most one scene object between yields and large replies are spread over many frames.
		StartCoroutine( Loading_Corps() );
		StartCoroutine( Loading_User() );
		StartCoroutine( Loading_Res() );
		StartCoroutine( Loading_Exp() );
		StartCoroutine( Loading_Guild() );
		StartCoroutine( Loading_Mon() );
		StartCoroutine( Loading_KingTower() );
		StartCoroutine( Loading_Rebel() );
	}

	/// <summary>
	/// Resolves the single corps prefab pool once, then each frame moves the last pending corps
	/// into the active list and binds a pooled or new instance to it. Unlike the other loaders it
	/// makes no on-screen test, so every queued corps is materialised regardless of camera
	/// position.
	/// </summary>
	private IEnumerator Loading_Corps()
	{
		string strPath = "3D/World/Corps/Corps";
		// Pools are shared by asset path. An existing pool is reused; otherwise the prefab is read
		// from an asset bundle file when one exists, with Resources as the fallback. The pool is
		// registered only when a prefab was found.
		AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
		if( pAC == null )
		{
			pAC = new AssetPool();
			pAC.InitPool();
			pAC.strName = strPath;

			string strAssetName = m_pUtil.Get_AssetName( strPath );
			if(File.Exists(strAssetName))
			{
				AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
				// Polls the async request and yields a frame per check, so loading the bundle does
				// not stall the main thread.
				while( ASync.isDone == false ) { yield return 0; }
				AssetBundle pBundle = ASync.assetBundle;
				pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
				// Unload(false) releases the bundle file while keeping the prefab already loaded
				// from it usable.
				pBundle.Unload( false );
			}
			if( pAC.objPrefab == null )
			{
				// Reached when no bundle file exists or the bundle did not contain the prefab at
				// the expected Assets path.
				pAC.objPrefab = Resources.Load( strPath ) as GameObject;
			}

			if( pAC.objPrefab != null )
			{
				m_pUtil.Add_AssetPool( pAC );
			}
		}
		GameObject objPrefab = pAC.objPrefab;

		while( true )
		{
			int i=m_listLoadCorps.Count-1;

			// Loading
			if( i>-1 )
			{
				WC_Corps pCorps = m_listLoadCorps[i];
				// Pop(true) hands back a pooled instance when one is available; only a null result
				// leads to a fresh instance under the corps parent.
				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfCorpsList, objPrefab ) as GameObject;
				}

				pCorps.pAC = pAC;
				switch(pCorps.m_eState)
				{
					// Scout states get a separate name pattern built from lUID and m_nPos. For
					// example, lUID 42 at m_nPos 3 becomes 42_Scout_3 while scouting and 42_3
					// otherwise.
					case ECorpsState.SCOUT_MOVE: 
					case ECorpsState.SCOUT_RETURN:
						objTemp.name = pCorps.lUID.ToString() + "_Scout_" + pCorps.m_nPos;
						break;
					default:
						objTemp.name = pCorps.lUID.ToString() + "_" + pCorps.m_nPos;
						break;
				}
				// Moving the entry to the active list matters for later removal: RemoveLoadCorps
				// and Add_Corps call Destroy only on active entries and just drop pending ones.
				m_listCorps.Add( m_listLoadCorps[i] );
				m_listLoadCorps.Remove( m_listLoadCorps[i] );
				
				// The corps component sits on a child of the instance, so GetComponentInChildren
				// is used rather than GetComponent.
				objTemp.transform.GetComponentInChildren<WorldObj_Corps>().Set_Data( pCorps );
			}

			// Every loader calls Check_Auto_Select after each pass, so a pending auto-selection is
			// retried each frame until its target object exists.
			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// Each pass first materialises the player's own castle wherever it lies, unless suppressed,
	/// and yields. It then loads one other castle that is on screen. The castle named in the castle
	/// attack info uses the Grade_0 prefab once that attack is END or SIEGE_END. Every other castle
	/// uses User_ plus its level, for example User_5 for nLV 5.
	/// </summary>
	private IEnumerator Loading_User()
	{
		while( true )
		{
			WC_UserCastle pUser = null;
			Vector3 v3Pos = Vector3.zero;

			// Load
			int i=0;
			if(!m_bNoLoadMyCastle)
			{
				// Searches from the end for the player's own castle; when it is absent the loop
				// leaves i at -1 and this pass is skipped.
				for( i=m_listLoadUser.Count-1; i>-1; --i )
				{
					pUser = m_listLoadUser[i];
					if( pUser.lUID == m_pUser.m_lUID ) break;
				}
				if( i > -1 )
				{
					string strPath;
					if(pUser.lUID == m_pMgr.m_pAtkCastleInfo.nUID)
					{
						if(m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.END
					    || m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
							strPath = new StringBuilder().AppendFormat("3D/World/User/Grade/Grade_0").ToString();
						else
							strPath = new StringBuilder().AppendFormat("3D/World/User/User_{0}", pUser.nLV).ToString();
					}
					else
						strPath = new StringBuilder().AppendFormat("3D/World/User/User_{0}", pUser.nLV).ToString();

					AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
					if( pAC == null )
					{
						pAC = new AssetPool();
						pAC.InitPool();
						pAC.strName = strPath;

						string strAssetName = m_pUtil.Get_AssetName( strPath );
						if(File.Exists(strAssetName))
						{
							// If the game has left the world map, this break exits the outer while
							// loop and the coroutine ends; Coroutine_Start is what starts it
							// again.
							if(m_pMgr.m_eMainState != EMainState.WORLDMAP) break;

							AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
							while( ASync.isDone == false ) { yield return 0; }
							AssetBundle pBundle = ASync.assetBundle;
							pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
							pBundle.Unload( false );
						}
						if( pAC.objPrefab == null )
						{
							pAC.objPrefab = Resources.Load( strPath ) as GameObject;
						}

						if( pAC.objPrefab != null )
						{
							m_pUtil.Add_AssetPool( pAC );
						}
					}
					GameObject objPrefab = pAC.objPrefab;

					GameObject objTemp = pAC.Pop( true );
					if( objTemp == null )
					{
						objTemp = m_pUtil.Instantiate_Prefab( m_tfUserCastleList, objPrefab ) as GameObject;
					}
					pUser.pAC = pAC;
					objTemp.name = pUser.lUID.ToString();
					// World position is tile index times tile size at the shared map height m_fWY.
					// For example, tile (30,40) with 4-unit tiles gives (120, m_fWY, 160).
					objTemp.transform.position = new Vector3( (float)pUser.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pUser.nTileY*m_pMgr.m_nTileH );
					objTemp.GetComponent<WorldObj_User>().Set_Data( pUser );

					m_listUser.Add( pUser );
					m_listLoadUser.Remove( pUser );

					// Yielding here puts the on-screen pass for other castles on the next frame.
					yield return null;
				}
			}

			// Camera In Check
			for( i=m_listLoadUser.Count-1; i>-1; --i )
			{
				pUser = m_listLoadUser[i];
				
				// The own castle is handled only by the priority pass, so it is never loaded here,
				// even while suppressed.
				if(pUser.lUID == m_pUser.m_lUID) continue;
				
				v3Pos = new Vector3( (float)pUser.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pUser.nTileY*m_pMgr.m_nTileH );
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				// The margin is the entry's tile count times tile width. An entry is skipped when
				// its projected point lies more than this margin left of, right of or below the
				// screen, or anywhere above its top edge.
				int nSize = (pUser.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}

				// The first entry from the end that passes the test is loaded; i ends at -1 when
				// nothing is visible, and nothing is loaded this frame.
				break;
			}
			if( i > -1 )
			{
				string strPath;
				if(pUser.lUID == m_pMgr.m_pAtkCastleInfo.nUID)
				{
					if(m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.END
					   || m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
						strPath = new StringBuilder().AppendFormat("3D/World/User/Grade/Grade_0").ToString();
					else
						strPath = new StringBuilder().AppendFormat("3D/World/User/User_{0}", pUser.nLV).ToString();
				}
				else
					strPath = new StringBuilder().AppendFormat("3D/World/User/User_{0}", pUser.nLV).ToString();

				AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
				if( pAC == null )
				{
					pAC = new AssetPool();
					pAC.InitPool();
					pAC.strName = strPath;

					string strAssetName = m_pUtil.Get_AssetName( strPath );
					if(File.Exists(strAssetName))
					{
						if(m_pMgr.m_eMainState != EMainState.WORLDMAP) break;

						AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
						while( ASync.isDone == false ) { yield return 0; }
						AssetBundle pBundle = ASync.assetBundle;
						pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
						pBundle.Unload( false );
					}
					if( pAC.objPrefab == null )
					{
						pAC.objPrefab = Resources.Load( strPath ) as GameObject;
					}

					if( pAC.objPrefab != null )
					{
						m_pUtil.Add_AssetPool( pAC );
					}
				}
				GameObject objPrefab = pAC.objPrefab;

				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfUserCastleList, objPrefab ) as GameObject;
				}
				pUser.pAC = pAC;
				objTemp.name = pUser.lUID.ToString();
				// Parents the instance under the castle list explicitly, so a pooled instance also
				// ends up there before it is positioned.
				objTemp.transform.SetParent( m_tfUserCastleList );
				objTemp.transform.position = v3Pos;
				objTemp.GetComponent<WorldObj_User>().Set_Data( pUser );

				m_listUser.Add( pUser );
				m_listLoadUser.Remove( pUser );
			}

			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// Loads one visible resource entry per frame. The prefab path comes from the entry's build
	/// table image number, for example byImgNo 7 gives 3D/World/Res/b_7, so the pool is resolved
	/// per entry instead of once.
	/// </summary>
	private IEnumerator Loading_Res()
	{
		while( true )
		{
			// Camera In Check
			int i;
			WC_Res pRes = null;
			Vector3 v3Pos = Vector3.zero;
			for( i=m_listLoadRes.Count-1; i>-1; --i )
			{
				pRes = m_listLoadRes[i];
				
				v3Pos = new Vector3( (float)pRes.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pRes.nTileY*m_pMgr.m_nTileH );
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				int nSize = (pRes.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}
								
				break;
			}
			if( i > -1 )
			{
				string strPath = new StringBuilder().AppendFormat("3D/World/Res/b_{0}", pRes.pTBuild.byImgNo).ToString();

				AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
				if( pAC == null )
				{
					pAC = new AssetPool();
					pAC.InitPool();
					pAC.strName = strPath;

					string strAssetName = m_pUtil.Get_AssetName( strPath );
					if(File.Exists(strAssetName))
					{
						if(m_pMgr.m_eMainState != EMainState.WORLDMAP) break;

						AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
						while( ASync.isDone == false ) { yield return 0; }
						AssetBundle pBundle = ASync.assetBundle;
						pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
						pBundle.Unload( false );
					}
					if( pAC.objPrefab == null )
					{
						pAC.objPrefab = Resources.Load( strPath ) as GameObject;
					}

					if( pAC.objPrefab != null )
					{
						m_pUtil.Add_AssetPool( pAC );
					}
				}
				GameObject objPrefab = pAC.objPrefab;

				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfResList, objPrefab ) as GameObject;
				}
				// Named by nIdx, the same key that RemoveRes, Reset_Res and Add_Res match on.
				objTemp.name = pRes.nIdx.ToString();
				pRes.pAC = pAC;
				objTemp.GetComponent<WorldObj_Res>().Set_Data( pRes );
				objTemp.transform.position = v3Pos;

				m_listRes.Add( pRes );
				m_listLoadRes.Remove( pRes );
			}

			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// The explore type has one fixed prefab, so its pool is resolved once before the loop. Each
	/// frame then binds one pending explore entry that is on screen.
	/// </summary>
	private IEnumerator Loading_Exp()
	{
		string strPath = "3D/World/Exp/b_38";
		AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
		if( pAC == null )
		{
			pAC = new AssetPool();
			pAC.InitPool();
			pAC.strName = strPath;

			string strAssetName = m_pUtil.Get_AssetName( strPath );
			if(File.Exists(strAssetName))
			{
				AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
				while( ASync.isDone == false ) { yield return 0; }
				AssetBundle pBundle = ASync.assetBundle;
				pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
				pBundle.Unload( false );
			}
			if( pAC.objPrefab == null )
			{
				pAC.objPrefab = Resources.Load( strPath ) as GameObject;
			}

			if( pAC.objPrefab != null )
			{
				m_pUtil.Add_AssetPool( pAC );
			}
		}
		GameObject objPrefab = pAC.objPrefab;

		while( true )
		{
			// Camera In Check
			int i;
			WC_Explore pExp = null;
			Vector3 v3Pos = Vector3.zero;
			for( i=m_listLoadExp.Count-1; i>-1; --i )
			{
				pExp = m_listLoadExp[i];
				
				v3Pos = new Vector3( (float)pExp.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pExp.nTileY*m_pMgr.m_nTileH );
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				int nSize = (pExp.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}
								
				break;
			}
			if( i > -1 )
			{
				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfExpList, objPrefab ) as GameObject;
				}
				pExp.pAC = pAC;
				objTemp.name = pExp.nIdx.ToString();
				objTemp.GetComponent<WorldObj_Exp>().Set_Data( pExp );
				objTemp.transform.position = v3Pos;

				m_listExp.Add( pExp );
				m_listLoadExp.Remove( pExp );
			}

			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// The prefab comes from the build table entry at the building's nToolIdx, so buildings with
	/// different tool indices can use different pools. Instances are named by nGID, while removal
	/// and updates key on nGBID.
	/// </summary>
	private IEnumerator Loading_Guild()
	{
		while( true )
		{
			// Camera In Check
			int i;
			WC_GuildBuild pGuild = null;
			Vector3 v3Pos = Vector3.zero;
			for( i=m_listLoadGuild.Count-1; i>-1; --i )
			{
				pGuild = m_listLoadGuild[i];
				v3Pos = new Vector3( (float)m_listLoadGuild[i].nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)m_listLoadGuild[i].nTileY*m_pMgr.m_nTileH );
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				int nSize = (pGuild.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}
				
				break;
			}
			if( i > -1 )
			{
				string strPath = new StringBuilder().AppendFormat("3D/World/Guild/b_{0}", m_pTool.m_apBuild[pGuild.nToolIdx].byImgNo).ToString();

				AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
				if( pAC == null )
				{
					pAC = new AssetPool();
					pAC.InitPool();
					pAC.strName = strPath;

					string strAssetName = m_pUtil.Get_AssetName( strPath );
					if(File.Exists(strAssetName))
					{
						if(m_pMgr.m_eMainState != EMainState.WORLDMAP) break;

						AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
						while( ASync.isDone == false ) { yield return 0; }
						AssetBundle pBundle = ASync.assetBundle;
						pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
						pBundle.Unload( false );
					}
					if( pAC.objPrefab == null )
					{
						pAC.objPrefab = Resources.Load( strPath ) as GameObject;
					}

					if( pAC.objPrefab != null )
					{
						m_pUtil.Add_AssetPool( pAC );
					}
				}
				GameObject objPrefab = pAC.objPrefab;

				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfGuildBuildList, objPrefab ) as GameObject;
				}
				pGuild.pAC = pAC;
				objTemp.name = pGuild.nGID.ToString();
				objTemp.transform.position = new Vector3( (float)pGuild.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pGuild.nTileY*m_pMgr.m_nTileH );
				objTemp.GetComponent<WorldObj_Guild>().Set_Data( pGuild );

				m_listGuild.Add( pGuild );
				m_listLoadGuild.Remove( pGuild );
			}
			
			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// Loads one visible king tower entry per frame, choosing among three shared prefabs by tool
	/// index.
	/// </summary>
	private IEnumerator Loading_KingTower()
	{
		while( true )
		{
			// Camera In Check
			int i;
			WC_KingTower pKingTower = null;
			Vector3 v3Pos = Vector3.zero;
			for( i=m_listLoadKingTower.Count-1; i>-1; --i )
			{
				pKingTower = m_listLoadKingTower[i];
				v3Pos = new Vector3( (float)m_listLoadKingTower[i].nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)m_listLoadKingTower[i].nTileY*m_pMgr.m_nTileH );
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				int nSize = (pKingTower.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}
				
				break;
			}
			if( i > -1 )
			{
				string strPath;
				// Tool index 40 selects the King prefab, 36 selects Flag, and any other index
				// selects Tower. Add_KingTower rebuilds an entry whose tool index changes, so it
				// is loaded again with the matching prefab.
				if(pKingTower.nToolIdx == 40)
				{
					strPath = "3D/World/King/King";
				}
				else if(pKingTower.nToolIdx == 36)
				{
					strPath = "3D/World/King/Flag";
				}
				else
				{
					strPath = "3D/World/King/Tower";
				}

				AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
				if( pAC == null )
				{
					pAC = new AssetPool();
					pAC.InitPool();
					pAC.strName = strPath;

					string strAssetName = m_pUtil.Get_AssetName( strPath );
					if(File.Exists(strAssetName))
					{
						if(m_pMgr.m_eMainState != EMainState.WORLDMAP) break;

						AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
						while( ASync.isDone == false ) { yield return 0; }
						AssetBundle pBundle = ASync.assetBundle;
						pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
						pBundle.Unload( false );
					}
					if( pAC.objPrefab == null )
					{
						pAC.objPrefab = Resources.Load( strPath ) as GameObject;
					}

					if( pAC.objPrefab != null )
					{
						m_pUtil.Add_AssetPool( pAC );
					}
				}
				GameObject objPrefab = pAC.objPrefab;

				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfKingTowerList, objPrefab ) as GameObject;
				}
				pKingTower.pAC = pAC;
				objTemp.name = pKingTower.nKTID.ToString();
				objTemp.transform.position = new Vector3( (float)pKingTower.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pKingTower.nTileY*m_pMgr.m_nTileH );
				objTemp.GetComponent<WorldObj_KingTower>().Set_Data( pKingTower );

				m_listKingTower.Add( pKingTower );
				m_listLoadKingTower.Remove( pKingTower );
			}
			
			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// Resolves the single monster prefab pool once, then binds one visible pending monster per
	/// frame.
	/// </summary>
	private IEnumerator Loading_Mon()
	{
		string strPath = "3D/World/Mon/monster";
		AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
		if( pAC == null )
		{
			pAC = new AssetPool();
			pAC.InitPool();
			pAC.strName = strPath;

			string strAssetName = m_pUtil.Get_AssetName( strPath );
			if(File.Exists(strAssetName))
			{
				AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
				while( ASync.isDone == false ) { yield return 0; }
				AssetBundle pBundle = ASync.assetBundle;
				pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
				pBundle.Unload( false );
			}
			if( pAC.objPrefab == null )
			{
				pAC.objPrefab = Resources.Load( strPath ) as GameObject;
			}

			if( pAC.objPrefab != null )
			{
				m_pUtil.Add_AssetPool( pAC );
			}
		}
		GameObject objPrefab = pAC.objPrefab;

		while( true )
		{
			// Camera In Check
			int i;
			WC_Monster pMon = null;
			Vector3 v3Pos = Vector3.zero;
			for( i=m_listLoadMonster.Count-1; i>-1; --i )
			{
				pMon = m_listLoadMonster[i];
				
				v3Pos = new Vector3( (float)pMon.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pMon.nTileY*m_pMgr.m_nTileH );
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				int nSize = (pMon.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}
								
				break;
			}
			if( i > -1 )
			{
				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfMonsterList, objPrefab ) as GameObject;
				}
				pMon.pAC = pAC;
				// Set_First is called on every instance, new or pooled, before the name, position
				// and data are applied.
				objTemp.GetComponent<WorldObj_Mon>().Set_First();
				objTemp.name = pMon.nDID.ToString();
				objTemp.transform.position = v3Pos;
				objTemp.GetComponent<WorldObj_Mon>().Set_Data( pMon );

				m_listMonster.Add( pMon );
				m_listLoadMonster.Remove( pMon );
			}

			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// Follows the explore loader: one fixed prefab resolved once, one visible pending rebel per
	/// frame, and instances named by nIdx.
	/// </summary>
	private IEnumerator Loading_Rebel()
	{
		// Load Object
		string strPath = "3D/World/Rebel/Rebel";
		AssetPool pAC = m_pUtil.Get_AssetPool( strPath );
		if( pAC == null )
		{
			pAC = new AssetPool();
			pAC.InitPool();
			pAC.strName = strPath;

			string strAssetName = m_pUtil.Get_AssetName( strPath );
			if(File.Exists(strAssetName))
			{
				AssetBundleCreateRequest ASync = AssetBundle.LoadFromFileAsync( strAssetName );
				while( ASync.isDone == false ) { yield return 0; }
				AssetBundle pBundle = ASync.assetBundle;
				pAC.objPrefab = pBundle.LoadAsset( "Assets/"+strPath+".prefab" ) as GameObject;
				pBundle.Unload( false );
			}
			if( pAC.objPrefab == null )
			{
				pAC.objPrefab = Resources.Load( strPath ) as GameObject;
			}

			if( pAC.objPrefab != null )
			{
				m_pUtil.Add_AssetPool( pAC );
			}
		}
		GameObject objPrefab = pAC.objPrefab;

		while( true )
		{
			// Camera In Check
			int i;
			WC_Rebel pRebel = null;
			Vector3 v3Pos = Vector3.zero;
			for( i=m_listLoadRebel.Count-1; i>-1; --i )
			{
				pRebel = m_listLoadRebel[i];
				
				v3Pos = new Vector3( (float)pRebel.nTileX*m_pMgr.m_nTileW, m_pMgr.m_fWY, (float)pRebel.nTileY*m_pMgr.m_nTileH);
				Vector3 screenPos = Camera.main.WorldToScreenPoint( v3Pos );
				int nSize = (pRebel.Get_TileSize()*m_pMgr.m_nTileW);
				if( (screenPos.x+nSize < 0) || (screenPos.x-nSize > Screen.width) || (screenPos.y+nSize < 0) || (screenPos.y) > Screen.height )
				{
					continue;
				}
				
				break;
			}
			if( i > -1 )
			{
				GameObject objTemp = pAC.Pop( true );
				if( objTemp == null )
				{
					objTemp = m_pUtil.Instantiate_Prefab( m_tfRebelList, objPrefab ) as GameObject;
				}
				pRebel.pAC = pAC;
				objTemp.name = pRebel.nIdx.ToString();
				objTemp.GetComponent<WorldObj_Rebel>().Set_Data( pRebel );
				objTemp.transform.position = v3Pos;
				
				m_listRebel.Add( pRebel );
				m_listLoadRebel.Remove( pRebel );
			}
			
			Check_Auto_Select();
			yield return null;
		}
	}

	/// <summary>
	/// Centres the view one tile past the player's stored position on both axes. For example,
	/// position (10,20) with 4-unit tiles gives world point (44, 0, 84).
	/// </summary>
	public void Init_MyPos()
	{
		ViewDirectPos(new Vector3((m_pUser.m_nPosX+1) * m_pMgr.m_nTileW, 0, (m_pUser.m_nPosY+1) * m_pMgr.m_nTileH	)	);
	}

	/// <summary>
	/// Moves the camera so the given world point sits at the screen centre, then requests the tile
	/// window around it. A size of 0 keeps the current orthographic size. The point becomes the new
	/// reload reference: Check_LoadTile measures drift from m_fWorldInitPosX/Z, and the Add methods
	/// derive their priority tile from it.
	/// </summary>
	public void ViewDirectPos( Vector3 v3Position, float fSize = 0.0f)
	{
		if( fSize == 0.0f )
			fSize = Camera.main.orthographicSize;
		
		Camera_Move pCM = Camera.main.GetComponent<Camera_Move> ();
		pCM.Cam_Move_ViewPort( new Vector3(Screen.width, Screen.height, 0.0f) * 0.5f, v3Position, fSize );
		m_v3CamPos = pCM.transform.position;
		// Converts the point to tile indices by truncating division; for example, x 130 with
		// 4-unit tiles gives tile 32.
		Load_MapInfo( m_pMgr.m_nServerNo, (int)(v3Position.x / m_pMgr.m_nTileW), (int)(v3Position.z / m_pMgr.m_nTileH) );
		
		m_pMgr.m_fWorldInitPosX = v3Position.x;
		m_pMgr.m_fWorldInitPosZ = v3Position.z;
	}

	/// <summary>
	/// Switches the interface to the world build state, passes it the building kind and target
	/// tile, then clears the manager's pending build index.
	/// </summary>
	public void Build( EBuildName eBuild, int nTileX, int nTileY )
	{
		m_pInter.State_Change( EInterState.Inter_World_Build, false );
		m_pInter.m_tfNowInter.GetComponent<Inter_World_Build>().Set_Mode( (int)eBuild, nTileX, nTileY );
		
		m_pMgr.m_eBuildIdx = EBuildName.NONE;
	}

	/// <summary>
	/// Requests the tile window centred on the given tile and merges the reply. Before sending,
	/// every pending or active entry outside the window is collected in the removal lists. The
	/// reply handler adds or updates each object the server sends and strikes it from those lists,
	/// then removes whatever is still listed. Corps have no removal list, so they are only ever
	/// added or updated here.
	/// </summary>
	public void Load_MapInfo( int nServerNo, int nTileX, int nTileY, NetDelegate pCB = null, bool bReset = false )
	{
		m_Load_MapInfoCB = pCB;

		// Start Point, End Point
		object[] aobjValue = new object[4];
		// Request parameters, in order: server number, centre tile X, centre tile Y and the reset
		// flag.
		aobjValue[0] = nServerNo;
		aobjValue[1] = nTileX;
		aobjValue[2] = nTileY;
		aobjValue[3] = bReset;

		// Bounds are inclusive. Centre tile 100 gives 78 through 122, which is 45 tiles per axis.
		int nSX = nTileX-22;
		int nSY = nTileY-22;
		int nEX = nSX+44;
		int nEY = nSY+44;
		
		// The lists are cleared before every request, so only this call's candidates are
		// collected.
		m_listRemoveUser.Clear();
		m_listRemoveGuild.Clear();
		m_listRemoveMonster.Clear();
		m_listRemoveRes.Clear();
		m_listRemoveCorps.Clear();
		m_listRemoveExp.Clear();
		m_listRemoveKingTower.Clear();
		m_listRemoveRebel.Clear();
		
		// Pending and active entries are both tested, since a pending entry outside the window
		// would otherwise still be materialised later.
		for( int i=m_listLoadUser.Count-1; i>-1; --i)
		{
			if(m_listLoadUser[i].nTileX < nSX	|| m_listLoadUser[i].nTileX > nEX
			   || m_listLoadUser[i].nTileY < nSY || m_listLoadUser[i].nTileY > nEY)
			{
				m_listRemoveUser.Add( m_listLoadUser[i] );
			}
		}
		for( int i=m_listUser.Count-1; i>-1; --i)
		{
			if(m_listUser[i].nTileX < nSX	|| m_listUser[i].nTileX > nEX
			   || m_listUser[i].nTileY < nSY || m_listUser[i].nTileY > nEY)
			{
				m_listRemoveUser.Add( m_listUser[i] );
			}
		}
		for( int i=m_listLoadGuild.Count-1; i>-1; --i)
		{
			if(m_listLoadGuild[i].nTileX < nSX	|| m_listLoadGuild[i].nTileX > nEX
			   || m_listLoadGuild[i].nTileY < nSY || m_listLoadGuild[i].nTileY > nEY)
			{
				m_listRemoveGuild.Add( m_listLoadGuild[i] );
			}
		}
		for( int i=m_listGuild.Count-1; i>-1; --i)
		{
			if(m_listGuild[i].nTileX < nSX	|| m_listGuild[i].nTileX > nEX
			   || m_listGuild[i].nTileY < nSY || m_listGuild[i].nTileY > nEY)
			{
				m_listRemoveGuild.Add( m_listGuild[i] );
			}
		}
		for( int i=m_listLoadMonster.Count-1; i>-1; --i)
		{
			if(m_listLoadMonster[i].nTileX < nSX	|| m_listLoadMonster[i].nTileX > nEX
			   || m_listLoadMonster[i].nTileY < nSY || m_listLoadMonster[i].nTileY > nEY)
			{
				m_listRemoveMonster.Add( m_listLoadMonster[i] );
			}
		}
		for( int i=m_listMonster.Count-1; i>-1; --i)
		{
			if(m_listMonster[i].nTileX < nSX	|| m_listMonster[i].nTileX > nEX
			   || m_listMonster[i].nTileY < nSY || m_listMonster[i].nTileY > nEY)
			{
				m_listRemoveMonster.Add( m_listMonster[i] );
			}
		}
		for( int i=m_listLoadRes.Count-1; i>-1; --i)
		{
			if(m_listLoadRes[i].nTileX < nSX	|| m_listLoadRes[i].nTileX > nEX
			   || m_listLoadRes[i].nTileY < nSY || m_listLoadRes[i].nTileY > nEY)
			{
				m_listRemoveRes.Add( m_listLoadRes[i] );
			}
		}
		for( int i=m_listRes.Count-1; i>-1; --i)
		{
			if(m_listRes[i].nTileX < nSX	|| m_listRes[i].nTileX > nEX
			   || m_listRes[i].nTileY < nSY || m_listRes[i].nTileY > nEY)
			{
				m_listRemoveRes.Add( m_listRes[i] );
			}
		}
		for( int i=m_listLoadExp.Count-1; i>-1; --i)
		{
			if(m_listLoadExp[i].nTileX < nSX	|| m_listLoadExp[i].nTileX > nEX
			   || m_listLoadExp[i].nTileY < nSY || m_listLoadExp[i].nTileY > nEY)
			{
				m_listRemoveExp.Add( m_listLoadExp[i] );
			}
		}
		for( int i=m_listExp.Count-1; i>-1; --i)
		{
			if(m_listExp[i].nTileX < nSX	|| m_listExp[i].nTileX > nEX
			   || m_listExp[i].nTileY < nSY || m_listExp[i].nTileY > nEY)
			{
				m_listRemoveExp.Add( m_listExp[i] );
			}
		}
		for( int i=m_listLoadKingTower.Count-1; i>-1; --i)
		{
			if(m_listLoadKingTower[i].nTileX < nSX	|| m_listLoadKingTower[i].nTileX > nEX
			   || m_listLoadKingTower[i].nTileY < nSY || m_listLoadKingTower[i].nTileY > nEY)
			{
				m_listRemoveKingTower.Add( m_listLoadKingTower[i] );
			}
		}
		for( int i=m_listKingTower.Count-1; i>-1; --i)
		{
			if(m_listKingTower[i].nTileX < nSX	|| m_listKingTower[i].nTileX > nEX
			   || m_listKingTower[i].nTileY < nSY || m_listKingTower[i].nTileY > nEY)
			{
				m_listRemoveKingTower.Add( m_listKingTower[i] );
			}
		}
		for( int i=m_listLoadRebel.Count-1; i>-1; --i)
		{
			if(m_listLoadRebel[i].nTileX < nSX	|| m_listLoadRebel[i].nTileX > nEX
			   || m_listLoadRebel[i].nTileY < nSY || m_listLoadRebel[i].nTileY > nEY)
			{
				m_listRemoveRebel.Add( m_listLoadRebel[i] );
			}
		}
		for( int i=m_listRebel.Count-1; i>-1; --i)
		{
			if(m_listRebel[i].nTileX < nSX	|| m_listRebel[i].nTileX > nEX
			   || m_listRebel[i].nTileY < nSY || m_listRebel[i].nTileY > nEY)
			{
				m_listRemoveRebel.Add( m_listRebel[i] );
			}
		}
		
		// The handler runs when the reply arrives, after the removal lists were filled, so objects
		// the server returns are struck from them before any removal happens.
		m_pNet.PushCmd( EProtocol.REQ_MAP_TILE_INFO, true, aobjValue, (NetData data, ushort ushOutCode) =>
        {
			if(ushOutCode != 0)
				m_pNet.Start_ErrorMsg_Base();
            else
            {
                // Sections are read one after another, each starting with a 16-bit count, so this
                // order must match the reply layout. Event monsters form their own section after
                // the regular monsters.
                Load_UserCastle( data.m_pData );
                Load_GuildBuild( data.m_pData );
                Load_Exp( data.m_pData );
                Load_Monster( data.m_pData );
                Load_Event_Monster( data.m_pData );
                Load_Res( data.m_pData );
                Load_Corps( data.m_pData );
                Load_KingTower( data.m_pData );
				Load_Rebel( data.m_pData );

				// Remove List
				for( int i=m_listRemoveUser.Count-1; i>-1; --i)
				{
					// Entries still listed were outside the window and not sent again, so they and
					// their scene objects are removed.
					RemoveUserCastle( m_listRemoveUser[i].lUID );
				}
				for( int i=m_listRemoveGuild.Count-1; i>-1; --i)
				{
					RemoveGuildBuild( m_listRemoveGuild[i].nGBID );
				}
				for( int i=m_listRemoveMonster.Count-1; i>-1; --i)
				{
					RemoveMonster( m_listRemoveMonster[i].nDID );
				}
				for( int i=m_listRemoveRes.Count-1; i>-1; --i)
				{
					RemoveRes( m_listRemoveRes[i].nIdx );
				}
				for( int i=m_listRemoveExp.Count-1; i>-1; --i)
				{
					RemoveExp( m_listRemoveExp[i].nIdx );
				}
				for( int i=m_listRemoveKingTower.Count-1; i>-1; --i)
				{
					RemoveKingTower( m_listRemoveKingTower[i].nKTID );
				}
				for( int i=m_listRemoveRebel.Count-1; i>-1; --i)
				{
					RemoveRebel( m_listRemoveRebel[i].nIdx );
				}
            }

			// The callback runs on success and on error and receives the output code.
			if( m_Load_MapInfoCB != null ) m_Load_MapInfoCB( ushOutCode );
        });
	}

	/// <summary>
	/// Copies the player's current name onto their castle and the alliance name and tag onto that
	/// alliance's buildings, then refreshes the labels of entries that already have a scene object.
	/// Only active entries are searched.
	/// </summary>
	public void MyGuildAndUserNameReset()
	{
		for( int i = m_listUser.Count - 1; i > -1; --i )
		{
			if(m_listUser[i].lUID == m_pUser.m_lUID)
			{
				m_listUser[i].strName = m_pUser.m_strName;
				if(m_listUser[i].objLoad != null) 
					m_listUser[i].objLoad.GetComponent<WorldObj_User>().NameReset();

				break;
			}
		}


		// Unlike the castle loop, this loop does not stop at the first match, since several
		// buildings can carry the same nGID.
		for( int i = m_listGuild.Count - 1; i > -1; --i )
		{
			if(m_listGuild[i].nGID == m_pUser.m_pGuild.m_nIdx)
			{
				m_listGuild[i].strGuildName = m_pUser.m_pGuild.m_strName;
				m_listGuild[i].strTag = m_pUser.m_pGuild.m_strTag;
				if(m_listGuild[i].objLoad != null) 
					m_listGuild[i].objLoad.GetComponent<WorldObj_Guild>().NameReset();
			}
		}

	}

	/// <summary>
	/// Refreshes the name labels of every active castle and building whose nGID matches the given
	/// alliance, without changing their data.
	/// </summary>
	public void TarGuildAndUserNameReset(int nTarGuildIdx)
	{
		for( int i = m_listUser.Count - 1; i > -1; --i )
		{
			if(m_listUser[i].nGID == nTarGuildIdx)
			{
				if(m_listUser[i].objLoad != null) 
					m_listUser[i].objLoad.GetComponent<WorldObj_User>().NameReset();
			}
		}
		
		
		for( int i = m_listGuild.Count - 1; i > -1; --i )
		{
			if(m_listGuild[i].nGID == nTarGuildIdx)
			{
				if(m_listGuild[i].objLoad != null) 
					m_listGuild[i].objLoad.GetComponent<WorldObj_Guild>().NameReset();
			}
		}
		
	}

	/// <summary>
	/// Reads a 16-bit count and that many castles. Each castle is struck from the removal list and
	/// merged through Add_UserCastle, and its square footprint is marked blocked.
	/// </summary>
	private void Load_UserCastle( DataParser pData )
	{
		int i, j;
		WC_UserCastle pUserCastle = null;

		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
			pUserCastle = new WC_UserCastle();
			pUserCastle.Data_Load( pData );
			
			// A castle the server sent again must survive the removal step of Load_MapInfo;
			// matching is by lUID, and only the first match is dropped.
			for( j=m_listRemoveUser.Count-1; j>-1; --j)
			{
				if(m_listRemoveUser[j].lUID == pUserCastle.lUID)
				{
					m_listRemoveUser.Remove( m_listRemoveUser[j] );
					break;
				}
			}
			
			Add_UserCastle( pUserCastle );

            // Add_UserCastle already ignored the own castle while it is suppressed, so its tiles
            // are left unblocked as well.
            if (pUserCastle.lUID == m_pUser.m_lUID && m_bNoLoadMyCastle) continue;
			
			m_pWCObj.Set_Block( pUserCastle.nTileX, pUserCastle.nTileY, pUserCastle.Get_TileSize(), true );
		}
	}

	/// <summary>
	/// Loads a castle prefab synchronously for a given level; a negative level falls back to
	/// Get_PossessBuildLV(1) of the player. An emperor-grade player gets Grade_0 once the castle
	/// attack is END or SIEGE_END.
	/// </summary>
	public GameObject Load_User_Build_Obj(int nLV)
	{
		if(nLV < 0)
			nLV = m_pUser.Get_PossessBuildLV( 1 );

		StringBuilder pSB = new StringBuilder().AppendFormat("3D/World/User/User_{0}", nLV);
		if(m_pUser.m_eAtkCastleUserGrade == EAtkCastleUserGrade.EMPEROR)
		{
			if(m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.END
			   || m_pMgr.m_pAtkCastleInfo.eAtkCastleState == EAtkCastleState.SIEGE_END)
				pSB = new StringBuilder().AppendFormat("3D/World/User/Grade/Grade_0");
		}
		
		return m_pUtil.LoadPrefab( pSB.ToString(), true );
	}

	/// <summary>
	/// Finds a castle by lUID, searching active entries first and then pending ones; returns null
	/// when neither list has it.
	/// </summary>
	public WC_UserCastle Search_UserCastle( long lUID )
	{
		for( int i=m_listUser.Count-1; i>-1; --i )
		{
			if( m_listUser[i].lUID == lUID )
			{
				return m_listUser[i];
			}
		}
		for( int i=m_listLoadUser.Count-1; i>-1; --i )
		{
			if( m_listLoadUser[i].lUID == lUID )
			{
				return m_listLoadUser[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Destroys and removes the first castle with this lUID, searching active entries first; the
	/// method returns after one removal.
	/// </summary>
	public void RemoveUserCastle( long lUID )
	{
		for( int i=m_listUser.Count-1; i>-1; --i )
		{
			if( m_listUser[i].lUID == lUID )
			{
				m_listUser[i].Destroy();
				m_listUser.Remove( m_listUser[i] );
				return;
			}
		}
		for( int i=m_listLoadUser.Count-1; i>-1; --i )
		{
			if( m_listLoadUser[i].lUID == lUID )
			{
				m_listLoadUser[i].Destroy();
				m_listLoadUser.Remove( m_listLoadUser[i] );
				return;
			}
		}
	}

	/// <summary>
	/// Merges server data for one castle. A matching active entry is updated with Copy when Equals
	/// holds, and its label is refreshed if Copy returns true and an object exists. Otherwise the
	/// old entry is destroyed and the new data is queued, so the castle is rebuilt. Pending matches
	/// follow the same rule without Destroy. New castles are queued.
	/// </summary>
	public void Add_UserCastle( WC_UserCastle pUser )
	{
        if (pUser.lUID == m_pUser.m_lUID && m_bNoLoadMyCastle) return;

        for (int i = m_listUser.Count - 1; i > -1; --i)
        {
            if (m_listUser[i].lUID == pUser.lUID)
            {
                if (!m_listUser[i].Equals(pUser))
                {
                    m_listUser[i].Destroy();
                    m_listUser.Remove(m_listUser[i]);
                    break;
                }
                if (m_listUser[i].Copy(pUser) && m_listUser[i].objLoad != null) 
					m_listUser[i].objLoad.GetComponent<WorldObj_User>().NameReset();
                return;
            }
        }

        for (int i = m_listLoadUser.Count - 1; i > -1; --i)
        {
            if (m_listLoadUser[i].lUID == pUser.lUID)
            {
                if (!m_listLoadUser[i].Equals(pUser))
                {
                    m_listLoadUser.Remove(m_listLoadUser[i]);
                    break;
                }
				m_listLoadUser[i].Copy(pUser);
                return;
            }
        }

		// Priority tile: 5 tiles past the last load reference on each axis. An entry exactly on it
		// is appended, so the loaders, which scan from the end, reach it first; all others go to
		// the front. For example, reference x 200 with 4-unit tiles gives 55.
		int nCheckX = (int)(m_pMgr.m_fWorldInitPosX/m_pMgr.m_nTileW)+5;
		int nCheckZ = (int)(m_pMgr.m_fWorldInitPosZ/m_pMgr.m_nTileH)+5;
		if( (pUser.nTileX == nCheckX) && (pUser.nTileY-nCheckZ == 0 ))
		{
        	m_listLoadUser.Add( pUser );
		}
		else
		{
        	m_listLoadUser.Insert( 0, pUser );
		}
	}

	/// <summary>
	/// Reads the alliance building section; each entry is struck from the removal list before it is
	/// merged.
	/// </summary>
	private void Load_GuildBuild( DataParser pData )
	{
		int i, j;
		WC_GuildBuild pGuildBuild = null;
		
		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
            pGuildBuild = new WC_GuildBuild();
            pGuildBuild.Data_Load( pData );
			
			for( j=m_listRemoveGuild.Count-1; j>-1; --j)
			{
				if(m_listRemoveGuild[j].nGBID == pGuildBuild.nGBID)
				{
					m_listRemoveGuild.Remove( m_listRemoveGuild[j] );
					break;
				}
			}
			
			// Each alliance building not in COOL blocks its footprint and is registered as an area
			// in the grid.
			Add_GuildBuild( pGuildBuild );
			if( pGuildBuild.eState == EMapObjState.COOL ) continue;
			
			m_pWCObj.Set_Block( pGuildBuild.nTileX, pGuildBuild.nTileY, pGuildBuild.Get_TileSize(), true );
			m_pGrid.Add_Area( pGuildBuild );
        }
	}

	/// <summary>
	/// Loads an alliance building prefab synchronously for a tool index, using the same path rule
	/// as the guild loader.
	/// </summary>
	public GameObject Load_Guild_Build_Obj(int nToolIdx)
	{
		StringBuilder pSB = new StringBuilder().AppendFormat("3D/World/Guild/b_{0}", m_pTool.m_apBuild[nToolIdx].byImgNo);
		return m_pUtil.LoadPrefab( pSB.ToString(), true );
	}

	/// <summary>
	/// Removes the first building with this nGBID from the active or pending list, taking its area
	/// out of the grid before destroying it.
	/// </summary>
	public void RemoveGuildBuild( int nGBID )
	{
		for( int i=m_listGuild.Count-1; i>-1; --i )
		{
			if( m_listGuild[i].nGBID == nGBID )
			{
				m_pGrid.Remove_Area( m_listGuild[i] );
				m_listGuild[i].Destroy();
				m_listGuild.Remove( m_listGuild[i] );
				return;
			}
		}
		for( int i=m_listLoadGuild.Count-1; i>-1; --i )
		{
			if( m_listLoadGuild[i].nGBID == nGBID )
			{
				m_pGrid.Remove_Area( m_listLoadGuild[i] );
				m_listLoadGuild[i].Destroy();
				m_listLoadGuild.Remove( m_listLoadGuild[i] );
				return;
			}
		}
	}

	/// <summary>
	/// A building in COOL is removed instead of stored. An entry with the same nGBID is updated
	/// with Copy unless its nToolIdx changed. In that case the old entry is dropped and the new
	/// data is queued, so the building is reloaded with the prefab for the new tool index. New
	/// buildings follow the priority-tile rule.
	/// </summary>
	public void Add_GuildBuild( WC_GuildBuild pGuild )
	{
        if (pGuild.eState == EMapObjState.COOL)
                        {
                            RemoveGuildBuild(pGuild.nGBID);
							return;
                        }
		for( int i=m_listGuild.Count-1; i>-1; --i )
		{
			if( m_listGuild[i].nGBID == pGuild.nGBID )
			{
				if(m_listGuild[i].nToolIdx != pGuild.nToolIdx)
				{
					m_listGuild[i].Destroy();
					m_listGuild.Remove( m_listGuild[i] );
					break;
				}
				m_listGuild[i].Copy( pGuild );
				return;
			}
		}
		for( int i=m_listLoadGuild.Count-1; i>-1; --i )
		{
			if( m_listLoadGuild[i].nGBID == pGuild.nGBID )
			{
				if(m_listLoadGuild[i].nToolIdx != pGuild.nToolIdx)
				{
					m_listLoadGuild.Remove( m_listLoadGuild[i] );
					break;
				}
				m_listLoadGuild[i].Copy( pGuild );
				return;
			}
		}

		int nCheckX = (int)(m_pMgr.m_fWorldInitPosX/m_pMgr.m_nTileW)+5;
		int nCheckZ = (int)(m_pMgr.m_fWorldInitPosZ/m_pMgr.m_nTileH)+5;
		if( (pGuild.nTileX == nCheckX) && (pGuild.nTileY-nCheckZ == 0 ))
		{
			m_listLoadGuild.Add( pGuild );
		}
		else
		{
			m_listLoadGuild.Insert( 0, pGuild );
		}
	}

	/// <summary>
	/// King towers have no removal list and set no blocks here; each entry is only merged.
	/// </summary>
	private void Load_KingTower( DataParser pData )
	{
		int i;
		WC_KingTower pKingTower;

		short nCnt = pData.ReadInt16();
		for( i=0; i<nCnt; ++i )
		{
			pKingTower = new WC_KingTower();
			pKingTower.Data_Load( pData );
			Add_KingTower( pKingTower );
		}
	}

	/// <summary>
	/// Keyed by nKTID. A changed nToolIdx replaces the entry so the loader picks the matching
	/// prefab; otherwise Copy updates it in place. New towers follow the priority-tile rule.
	/// </summary>
	public void Add_KingTower( WC_KingTower pKingTower )
	{
		for( int i=m_listKingTower.Count-1; i>-1; --i )
		{
			if( m_listKingTower[i].nKTID == pKingTower.nKTID )
			{
				if(m_listKingTower[i].nToolIdx != pKingTower.nToolIdx)
				{
					m_listKingTower[i].Destroy();
					m_listKingTower.Remove( m_listKingTower[i] );
					break;
				}
				m_listKingTower[i].Copy( pKingTower );
				return;
			}
		}
		for( int i=m_listLoadKingTower.Count-1; i>-1; --i )
		{
			if( m_listLoadKingTower[i].nKTID == pKingTower.nKTID )
			{
				if(m_listLoadKingTower[i].nToolIdx != pKingTower.nToolIdx)
				{
					m_listLoadKingTower.Remove( m_listLoadKingTower[i] );
					break;
				}
				m_listLoadKingTower[i].Copy( pKingTower );
				return;
			}
		}
		
		int nCheckX = (int)(m_pMgr.m_fWorldInitPosX/m_pMgr.m_nTileW)+5;
		int nCheckZ = (int)(m_pMgr.m_fWorldInitPosZ/m_pMgr.m_nTileH)+5;
		if( (pKingTower.nTileX == nCheckX) && (pKingTower.nTileY-nCheckZ == 0 ))
		{
			m_listLoadKingTower.Add( pKingTower );
		}
		else
		{
			m_listLoadKingTower.Insert( 0, pKingTower );
		}
		
	}

	/// <summary>
	/// Active towers are destroyed; pending ones are only dropped from the list.
	/// </summary>
	public void RemoveKingTower( int nKTID )
	{
		for( int i=m_listKingTower.Count-1; i>-1; --i )
		{
			if( m_listKingTower[i].nKTID == nKTID )
			{
				m_listKingTower[i].Destroy();
				m_listKingTower.Remove( m_listKingTower[i] );
				return;
			}
		}
		for( int i=m_listLoadKingTower.Count-1; i>-1; --i )
		{
			if( m_listLoadKingTower[i].nKTID == nKTID )
			{
				m_listLoadKingTower.Remove( m_listLoadKingTower[i] );
				return;
			}
		}
	}

	/// <summary>
	/// Applies one tower update. A COOL tower is removed. An active tower with the same nTileX is
	/// updated in place; otherwise it is destroyed and the loop continues. The data then falls
	/// through to the pending check and finally to Add_KingTower, which queues it at its new place.
	/// </summary>
	public void Reset_KingTower( WC_KingTower pKing )
	{
		for( int i=m_listKingTower.Count-1; i>-1; --i )
		{
			if( m_listKingTower[i].nKTID == pKing.nKTID )
			{
				if(pKing.eState == EMapObjState.COOL)
				{
					m_listKingTower[i].Destroy();
					m_listKingTower.Remove( m_listKingTower[i] );
					return;
				}
				if(m_listKingTower[i].nTileX == pKing.nTileX)
				{
					m_listKingTower[i].Copy( pKing );
					return;
				}
				m_listKingTower[i].Destroy();
				m_listKingTower.Remove( m_listKingTower[i] );
			}
		}
		for( int i=m_listLoadKingTower.Count-1; i>-1; --i )
		{
			if( m_listLoadKingTower[i].nKTID == pKing.nKTID )
			{
				if(pKing.eState == EMapObjState.COOL)
				{
					m_listLoadKingTower.Remove( m_listLoadKingTower[i] );
					return;
				}
				m_listLoadKingTower[i].Copy( pKing );
				return;
			}
		}

		Add_KingTower( pKing );
	}
	
	/// <summary>
	/// Regular monsters are loaded with the event flag false, struck from the removal list, merged,
	/// and their footprint is blocked.
	/// </summary>
	private void Load_Monster( DataParser pData )
	{
		int i, j;
		WC_Monster pMon = null;

		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
            pMon = new WC_Monster();
            pMon.Data_Load( false, pData );

			for( j=m_listRemoveMonster.Count-1; j>-1; --j)
			{
				if(m_listRemoveMonster[j].nDID == pMon.nDID)
				{
					m_listRemoveMonster.Remove( m_listRemoveMonster[j] );
					break;
				}
			}

			Add_Monster( pMon );

			m_pWCObj.Set_Block( pMon.nTileX, pMon.nTileY, pMon.Get_TileSize(), true );
        }
	}

	/// <summary>
	/// Event monsters use Data_Load(true) and share the monster lists and removal list, but they do
	/// not mark their tiles blocked.
	/// </summary>
	private void Load_Event_Monster( DataParser pData )
	{
		int i, j;
		WC_Monster pMon = null;

		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
			pMon = new WC_Monster();
            pMon.Data_Load( true, pData );
			
			for( j=m_listRemoveMonster.Count-1; j>-1; --j)
			{
				if(m_listRemoveMonster[j].nDID == pMon.nDID)
				{
					m_listRemoveMonster.Remove( m_listRemoveMonster[j] );
					break;
				}
			}
			
			Add_Monster( pMon );
        }
	}
	
	/// <summary>
	/// An active match without a scene object is skipped and the search continues, so the call can
	/// fall through to the pending list. The first match removed ends the call.
	/// </summary>
	public void RemoveMonster( int nDID )
	{
		for( int i=m_listMonster.Count-1; i>-1; --i )
		{
			if( m_listMonster[i].nDID == nDID )
			{
				if(m_listMonster[i].objLoad == null) continue;
				m_listMonster[i].Destroy();
				m_listMonster.Remove( m_listMonster[i] );
				return;
			}
		}
		for( int i=m_listLoadMonster.Count-1; i>-1; --i )
		{
			if( m_listLoadMonster[i].nDID == nDID )
			{
				m_listLoadMonster[i].Destroy();
				m_listLoadMonster.Remove( m_listLoadMonster[i] );
				return;
			}
		}
	}
	
	/// <summary>
	/// For an active monster, CopyTo is called with the new data. If the stored state is then COOL,
	/// the death animation plays while the object stays on the map. A pending COOL monster is
	/// dropped, any other pending match is updated, and unknown monsters go through Add_Monster.
	/// </summary>
	public void Reset_Monster( WC_Monster pMon )
	{
		for( int i=m_listMonster.Count-1; i>-1; --i )
		{
			if( m_listMonster[i].nDID == pMon.nDID )
			{
				m_listMonster[i].CopyTo( pMon );
				
				if( m_listMonster[i].eState == EMapObjState.COOL )
				{
					WorldObj_Mon pObj = m_listMonster[i].objLoad.GetComponent<WorldObj_Mon>(); 
                    pObj.AniStateChange(EWorldMonAni.Die);
				}
				
				return;
			}
		}
		for( int i=m_listLoadMonster.Count-1; i>-1; --i )
		{
			if( m_listLoadMonster[i].nDID == pMon.nDID )
			{
				if( pMon.eState == EMapObjState.COOL )
				{
					m_listLoadMonster.Remove( m_listLoadMonster[i] );
					return;
				}
				
				m_listLoadMonster[i].CopyTo( pMon );
				return;
			}
		}
		
		Add_Monster( pMon );
	}
	
	/// <summary>
	/// Keyed by nDID. An entry for which Equals fails is replaced; otherwise CopyTo updates it. New
	/// monsters in COOL are not queued. Monsters are appended rather than placed by the
	/// priority-tile rule, so the newest visible one is loaded first.
	/// </summary>
	private void Add_Monster( WC_Monster pMon )
	{
		for( int i=m_listMonster.Count-1; i>-1; --i )
		{
			if( m_listMonster[i].nDID == pMon.nDID )
			{
				if(!m_listMonster[i].Equals( pMon ))
				{
					m_listMonster[i].Destroy();
					m_listMonster.Remove( m_listMonster[i] );
					break;
				}
				m_listMonster[i].CopyTo(pMon );
				return;
			}
		}
		for( int i=m_listLoadMonster.Count-1; i>-1; --i )
		{
			if( m_listLoadMonster[i].nDID == pMon.nDID )
			{
				if(!m_listLoadMonster[i].Equals( pMon ))
				{
					m_listLoadMonster.Remove( m_listLoadMonster[i] );
					break;
				}
				m_listLoadMonster[i].CopyTo( pMon );
				return;
			}
		}
		
		if( pMon.eState == EMapObjState.COOL ) return;
		m_listLoadMonster.Add( pMon );
	}

	/// <summary>
	/// Reads the resource section; each entry is struck from the removal list and merged, and its
	/// footprint is blocked.
	/// </summary>
	private void Load_Res( DataParser pData )
	{
		int i, j;
		WC_Res pRes = null;

		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
			pRes = new WC_Res();
			pRes.Data_Load( pData );
			
			for( j=m_listRemoveRes.Count-1; j>-1; --j)
			{
				if(m_listRemoveRes[j].nIdx == pRes.nIdx)
				{
					m_listRemoveRes.Remove( m_listRemoveRes[j] );
					break;
				}
			}
			
			Add_Res( pRes );

			m_pWCObj.Set_Block( pRes.nTileX, pRes.nTileY, pRes.Get_TileSize(), true );
        }
	}
	
	/// <summary>
	/// Destroys and removes the first resource with this nIdx, searching active entries before
	/// pending ones.
	/// </summary>
	public void RemoveRes( int nIdx )
	{
		for( int i=m_listRes.Count-1; i>-1; --i )
		{
			if( m_listRes[i].nIdx == nIdx )
			{
				m_listRes[i].Destroy();
				m_listRes.Remove( m_listRes[i] );
				return;
			}
		}
		for( int i=m_listLoadRes.Count-1; i>-1; --i )
		{
			if( m_listLoadRes[i].nIdx == nIdx )
			{
				m_listLoadRes[i].Destroy();
				m_listLoadRes.Remove( m_listLoadRes[i] );
				return;
			}
		}
	}
	
	/// <summary>
	/// A COOL update removes the resource only when its eResKind value is below 5; other kinds stay
	/// and are updated. An active entry of the same kind receives the data with bReObjEff set. A
	/// kind change destroys the entry, and the data goes on to Add_Res to be queued again.
	/// </summary>
	public void Reset_Res( WC_Res pRes )
	{
		for( int i=m_listRes.Count-1; i>-1; --i )
		{
			if( m_listRes[i].nIdx == pRes.nIdx )
			{
				if((pRes.eState == EMapObjState.COOL) && ((int)pRes.eResKind < 5))
				{
					m_listRes[i].Destroy();
					m_listRes.Remove( m_listRes[i] );
					return;
				}
				if(m_listRes[i].eResKind == pRes.eResKind)
				{
					m_listRes[i].CopyTo( pRes );
					m_listRes[i].bReObjEff = true;
					return;
				}
				m_listRes[i].Destroy();
				m_listRes.Remove( m_listRes[i] );
			}
		}
		for( int i=m_listLoadRes.Count-1; i>-1; --i )
		{
			if( m_listLoadRes[i].nIdx == pRes.nIdx )
			{
				if((pRes.eState == EMapObjState.COOL) && ((int)pRes.eResKind < 5))
				{
					m_listLoadRes.Remove( m_listLoadRes[i] );
					return;
				}
				m_listLoadRes[i].CopyTo( pRes );
				return;
			}
		}
		Add_Res( pRes );
	}

	/// <summary>
	/// Matches only a resource whose anchor tile is exactly (nTileX, nTileY); a tile inside a
	/// larger footprint does not match.
	/// </summary>
	public WC_Res Search_Res( int nTileX, int nTileY )
	{
		for( int i=m_listRes.Count-1; i>-1; --i )
		{
			if( m_listRes[i].nTileX == nTileX && m_listRes[i].nTileY == nTileY )
			{
				return m_listRes[i];
			}
		}
		for( int i=m_listLoadRes.Count-1; i>-1; --i )
		{
			if( m_listLoadRes[i].nTileX == nTileX && m_listLoadRes[i].nTileY == nTileY )
			{
				return m_listLoadRes[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Keyed by nIdx. A different eResKind replaces the entry; otherwise CopyTo updates it. New
	/// entries follow the priority-tile rule.
	/// </summary>
	private void Add_Res( WC_Res pRes )
	{
		for( int i=m_listRes.Count-1; i>-1; --i )
		{
			if( m_listRes[i].nIdx == pRes.nIdx )
			{
				if(m_listRes[i].eResKind != pRes.eResKind)
				{
					m_listRes[i].Destroy();
					m_listRes.Remove( m_listRes[i] );
					break;
				}
				m_listRes[i].CopyTo( pRes );
				return;
			}
		}
		for( int i=m_listLoadRes.Count-1; i>-1; --i )
		{
			if( m_listLoadRes[i].nIdx == pRes.nIdx )
			{
				if(m_listLoadRes[i].eResKind != pRes.eResKind)
				{
					m_listLoadRes.Remove( m_listLoadRes[i] );
					break;
				}
				m_listLoadRes[i].CopyTo( pRes );
				return;
			}
		}

		int nCheckX = (int)(m_pMgr.m_fWorldInitPosX/m_pMgr.m_nTileW)+5;
		int nCheckZ = (int)(m_pMgr.m_fWorldInitPosZ/m_pMgr.m_nTileH)+5;
		if( (pRes.nTileX == nCheckX) && (pRes.nTileY == nCheckZ ))
		{
			m_listLoadRes.Add( pRes );
		}
		else
		{
			m_listLoadRes.Insert( 0, pRes );
		}
	}
	
	/// <summary>
	/// Reads the explore section; each entry is struck from the removal list and merged, and its
	/// footprint is blocked.
	/// </summary>
	private void Load_Exp( DataParser pData )
	{
		int i, j;
		WC_Explore pExp = null;

		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
            pExp = new WC_Explore();
            pExp.Data_Load( pData );
			
			for( j=m_listRemoveExp.Count-1; j>-1; --j)
			{
				if(m_listRemoveExp[j].nIdx == pExp.nIdx)
				{
					m_listRemoveExp.Remove( m_listRemoveExp[j] );
					break;
				}
			}
			
			Add_Explore( pExp );

			m_pWCObj.Set_Block( pExp.nTileX, pExp.nTileY, pExp.Get_TileSize(), true );
        }
	}

	/// <summary>
	/// Keeps the first copy: an nIdx already present in either list is left unchanged, so later
	/// data for it is ignored.
	/// </summary>
	private void Add_Explore( WC_Explore pExp )
	{
		for( int i=m_listExp.Count-1; i>-1; --i )
		{
			if( m_listExp[i].nIdx == pExp.nIdx )
			{
				return;
			}
		}
		for( int i=m_listLoadExp.Count-1; i>-1; --i )
		{
			if( m_listLoadExp[i].nIdx == pExp.nIdx )
			{
				return;
			}
		}

		int nCheckX = (int)(m_pMgr.m_fWorldInitPosX/m_pMgr.m_nTileW)+5;
		int nCheckZ = (int)(m_pMgr.m_fWorldInitPosZ/m_pMgr.m_nTileH)+5;
		if( (pExp.nTileX == nCheckX) && (pExp.nTileY-nCheckZ == 0 ))
		{
			m_listLoadExp.Add( pExp );
		}
		else
		{
			m_listLoadExp.Insert( 0, pExp );
		}
	}

	/// <summary>
	/// Destroys and removes the first explore entry with this nIdx, active entries first.
	/// </summary>
	public void RemoveExp( int nIdx )
	{
		for( int i=m_listExp.Count-1; i>-1; --i )
		{
			if( m_listExp[i].nIdx == nIdx )
			{
				m_listExp[i].Destroy();
				m_listExp.Remove( m_listExp[i] );
				return;
			}
		}
		for( int i=m_listLoadExp.Count-1; i>-1; --i )
		{
			if( m_listLoadExp[i].nIdx == nIdx )
			{
				m_listLoadExp[i].Destroy();
				m_listLoadExp.Remove( m_listLoadExp[i] );
				return;
			}
		}
	}

	/// <summary>
	/// Reads the rebel section; each entry is struck from the removal list and merged, and its
	/// footprint is blocked.
	/// </summary>
	private void Load_Rebel(DataParser pData)
	{
		int i;
		WC_Rebel pRebel = null;
		int j;
		
		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
			pRebel = new WC_Rebel();
			pRebel.Data_Load( pData );
			
			for( j=m_listRemoveRebel.Count-1; j>-1; --j)
			{
				if(m_listRemoveRebel[j].nIdx == pRebel.nIdx)
				{
					m_listRemoveRebel.Remove( m_listRemoveRebel[j] );
					break;
				}
			}

			Add_Rebel( pRebel );

			m_pWCObj.Set_Block( pRebel.nTileX, pRebel.nTileY, pRebel.Get_TileSize(), true );
		}

	}

	/// <summary>
	/// Like Add_Explore, an nIdx already present is left unchanged, and only new rebels are queued
	/// by the priority-tile rule.
	/// </summary>
	private void Add_Rebel( WC_Rebel pRebel )
	{
		for( int i=m_listRebel.Count-1; i>-1; --i )
		{
			if( m_listRebel[i].nIdx == pRebel.nIdx )
			{
				return;
			}
		}
		for( int i=m_listLoadRebel.Count-1; i>-1; --i )
		{
			if( m_listLoadRebel[i].nIdx == pRebel.nIdx )
			{
				return;
			}
		}
		
		int nCheckX = (int)(m_pMgr.m_fWorldInitPosX/m_pMgr.m_nTileW)+5;
		int nCheckZ = (int)(m_pMgr.m_fWorldInitPosZ/m_pMgr.m_nTileH)+5;
		if( (pRebel.nTileX == nCheckX) && (pRebel.nTileY-nCheckZ == 0 ))
		{
			m_listLoadRebel.Add( pRebel );
		}
		else
		{
			m_listLoadRebel.Insert( 0, pRebel );
		}
	}
	
	/// <summary>
	/// Destroys and removes the first rebel with this nIdx, active entries first.
	/// </summary>
	public void RemoveRebel( int nIdx )
	{
		for( int i=m_listRebel.Count-1; i>-1; --i )
		{
			if( m_listRebel[i].nIdx == nIdx )
			{
				m_listRebel[i].Destroy();
				m_listRebel.Remove( m_listRebel[i] );
				return;
			}
		}
		for( int i=m_listLoadRebel.Count-1; i>-1; --i )
		{
			if( m_listLoadRebel[i].nIdx == nIdx )
			{
				m_listLoadRebel[i].Destroy();
				m_listLoadRebel.Remove( m_listLoadRebel[i] );
				return;
			}
		}
	}


	/// <summary>
	/// Corps are only merged: they have no removal list in Load_MapInfo and set no blocks.
	/// </summary>
	private void Load_Corps( DataParser pData )
	{
		int i;
		WC_Corps pCorps = null;

		short nNum = pData.ReadInt16();
		for( i=0; i<nNum; ++i )
		{
			pCorps = new WC_Corps();
			pCorps.Data_Load( pData );
			
			Add_Corps( pCorps );
		}
	}

	
	/// <summary>
	/// Counts corps, pending and active, for which IS_TarGet reports the given tile. With bAll
	/// false, only corps whose strTag equals the given tag are counted.
	/// </summary>
	public int Check_TargetCorps( int nTileX, int nTileY, string strTag, bool bAll)
	{
		int rc = 0;
		if(bAll == true)
		{
			for( int i=m_listCorps.Count-1; i>-1; --i )
			{
				if( m_listCorps[i].IS_TarGet( nTileX, nTileY ) )
				{
					rc++;
				}
			}
			for( int i=m_listLoadCorps.Count-1; i>-1; --i )
			{
				if( m_listLoadCorps[i].IS_TarGet( nTileX, nTileY ) )
				{
					rc++;
				}
			}
		}
		else
		{
			if(strTag.Length <1)  strTag = null;
			for( int i=m_listCorps.Count-1; i>-1; --i )
			{
				if( m_listCorps[i].IS_TarGet( nTileX, nTileY ) && m_listCorps[i].strTag.Equals(strTag))
				{
					rc++;
				}
			}
			for( int i=m_listLoadCorps.Count-1; i>-1; --i )
			{
				if( m_listLoadCorps[i].IS_TarGet( nTileX, nTileY ) && m_listLoadCorps[i].strTag.Equals(strTag))
				{
					rc++;
				}
			}
		}
		return rc;
	}
	
	/// <summary>
	/// Matches on lUID and m_nPos only, ignoring nKind. Active matches are destroyed, while pending
	/// ones are just dropped.
	/// </summary>
	public void RemoveLoadCorps( WC_Corps pCorps )
	{
		for( int i=m_listCorps.Count-1; i>-1; --i )
		{
			if( m_listCorps[i].lUID == pCorps.lUID && m_listCorps[i].m_nPos == pCorps.m_nPos)
			{
				m_listCorps[i].Destroy();
				m_listCorps.Remove( m_listCorps[i] );
				
                return;
			}
		}
		for( int i=m_listLoadCorps.Count-1; i>-1; --i )
		{
			if( m_listLoadCorps[i].lUID == pCorps.lUID && m_listLoadCorps[i].m_nPos == pCorps.m_nPos)
			{
				m_listLoadCorps.Remove( m_listLoadCorps[i] );
				
                return;
			}
		}
	}

	/// <summary>
	/// Keyed by nKind, lUID and m_nPos. A matching entry for which Equals fails is replaced;
	/// otherwise Copy_WCData updates it. A new corps in IDLE is not queued.
	/// </summary>
	public void Add_Corps( WC_Corps pCorps, bool bReLoad = false)
	{
		for( int i=m_listCorps.Count-1; i>-1; --i )
		{
			if( m_listCorps[i].nKind == pCorps.nKind
			   && m_listCorps[i].lUID == pCorps.lUID 
			   && m_listCorps[i].m_nPos == pCorps.m_nPos
			   )
			{
				if(!m_listCorps[i].Equals( pCorps ))
				{
					m_listCorps[i].Destroy();
					m_listCorps.Remove( m_listCorps[i] );
					break;
				}
				m_listCorps[i].Copy_WCData( pCorps );
				
				return;
			}
		}
		for( int i=m_listLoadCorps.Count-1; i>-1; --i )
		{
			if( m_listLoadCorps[i].nKind == pCorps.nKind
			   && m_listLoadCorps[i].lUID == pCorps.lUID 
			   && m_listLoadCorps[i].m_nPos == pCorps.m_nPos
			   )
			{
				if(!m_listLoadCorps[i].Equals( pCorps ))
				{
					m_listLoadCorps.Remove( m_listLoadCorps[i] );
					break;
				}
				m_listLoadCorps[i].Copy_WCData( pCorps );
				
				return;
			}
		}
		if( pCorps.m_eState == ECorpsState.IDLE ) return;
		m_listLoadCorps.Add( pCorps );
	}
	
	/// <summary>
	/// Completes a pending automatic selection once its target has a scene object. Without a target
	/// corps, it looks for an active object on the requested tile under the castle, building,
	/// monster, explore, resource, king tower and rebel parents, in that order, so the first type
	/// found wins. Each success clears m_bIsSelect, which ends the retries.
	/// </summary>
	public void Check_Auto_Select()
	{
		if( m_pMgr.m_pWorldAutoSelect.m_bIsSelect == false ) return;
		// Selection goes through the Inter_Base component of the current interface, so nothing
		// happens unless the base interface is shown.
		if( m_pInter.m_eState != EInterState.Inter_BaseInter ) return;
		
		if( m_pMgr.m_pWorldAutoSelect.m_pCorps == null )
		{
			int nTileX = m_pMgr.m_pWorldAutoSelect.m_nTileX;
			int nTileY = m_pMgr.m_pWorldAutoSelect.m_nTileY;
			
            // User
            for( int i=m_tfUserCastleList.childCount-1; i>-1; --i )
            {
                WorldObj_User pObj = m_tfUserCastleList.GetChild( i ).GetComponent<WorldObj_User>();
                // Inactive children are skipped, so only objects currently shown can be selected.
                if(pObj.gameObject.activeSelf == false) continue;
                if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
                    return;
                }
            }
			
            // Guild
            for( int i=m_tfGuildBuildList.childCount-1; i>-1; --i )
            {
                WorldObj_Guild pObj = m_tfGuildBuildList.GetChild( i ).GetComponent<WorldObj_Guild>();
                if(pObj.gameObject.activeSelf == false) continue;
                if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
                    return;
                }
            }
			
            // Monster
            for( int i=m_tfMonsterList.childCount-1; i>-1; --i )
            {
                WorldObj_Mon pObj = m_tfMonsterList.GetChild( i ).GetComponent<WorldObj_Mon>();
                if(pObj.gameObject.activeSelf == false) continue;
				
                if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
                {
                    // With m_bMonSelect the monster is selected. Otherwise the camera only centres
                    // one tile past it, for example tile (10,20) with 4-unit tiles gives (44, 0,
                    // 84), and ViewDirectPos also requests the map there.
                    if( m_pMgr.m_pWorldAutoSelect.m_bMonSelect )
                    {
                        m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
                    }
                    else
                    {
                        this.ViewDirectPos( new Vector3( nTileX * m_pMgr.m_nTileW + m_pMgr.m_nTileW, 0, nTileY * m_pMgr.m_nTileH + m_pMgr.m_nTileH ), 0 );
                    }
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
                    return;
                }
            }
			
			
            // Exp
            for( int i=m_tfExpList.childCount-1; i>-1; --i )
            {
                WorldObj_Exp pObj = m_tfExpList.GetChild( i ).GetComponent<WorldObj_Exp>();
                if(pObj.gameObject.activeSelf == false) continue;
                if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
                    return;
                }
            }
			
            // Res
            for( int i=m_tfResList.childCount-1; i>-1; --i )
            {
                WorldObj_Res pObj = m_tfResList.GetChild( i ).GetComponent<WorldObj_Res>();
                if(pObj.gameObject.activeSelf == false) continue;
                if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
					return;
                }
            }
			
            // KingTower
            for( int i=m_tfKingTowerList.childCount-1; i>-1; --i )
            {
                WorldObj_KingTower pObj = m_tfKingTowerList.GetChild( i ).GetComponent<WorldObj_KingTower>();
                if(pObj.gameObject.activeSelf == false) continue;
                if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
                {
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
                    return;
                }
            }

			// Rebel
			for( int i=m_tfRebelList.childCount-1; i>-1; --i )
			{
				WorldObj_Rebel pObj = m_tfRebelList.GetChild( i ).GetComponent<WorldObj_Rebel>();
				if(pObj.gameObject.activeSelf == false) continue;
				if( pObj.Get_TileX() == nTileX && pObj.Get_TileY() == nTileY )
				{
					m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
					return;
				}
			}
		}
		else 
		{
			// Corps
			for( int i=m_tfCorpsList.childCount-1; i>-1; --i )
			{
				// Corps are matched by lUID and m_nPos; on success the target corps is cleared
				// along with the flag.
				WorldObj_Corps pObj = m_tfCorpsList.GetChild( i ).GetComponentInChildren<WorldObj_Corps>();
				
				if( pObj == null ) continue;
				
				if( pObj.m_pData.lUID == m_pMgr.m_pWorldAutoSelect.m_pCorps.lUID && pObj.m_pData.m_nPos == m_pMgr.m_pWorldAutoSelect.m_pCorps.m_nPos)
				{
                    m_pInter.m_tfNowInter.GetComponent<Inter_Base>().World_Select_Object( pObj );
					m_pMgr.m_pWorldAutoSelect.m_pCorps = null;
					m_pMgr.m_pWorldAutoSelect.m_bIsSelect = false;
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the alliance war with this index and calls Set_ColorSync on the first corps whose lUID
	/// equals the war's first attacker entry. Nothing happens if the war is not found.
	/// </summary>
	public void Check_ArrowColor( int nIdx )
	{
		Guild_WarData pWD = null;
		for( int i = m_pUser.m_pGuild.m_listWar.Count - 1; i > -1; --i )
		{
			if(m_pUser.m_pGuild.m_listWar[i].m_nIdx == nIdx)
			{
				pWD = m_pUser.m_pGuild.m_listWar[i];
				break;
			}
		}
		if(pWD == null) return;
		for( int i=m_tfCorpsList.childCount-1; i>-1; --i )
		{
			WorldObj_Corps pObj = m_tfCorpsList.GetChild( i ).GetComponentInChildren<WorldObj_Corps>();
			
			if(pObj == null) continue;
			
			if( pObj.m_pData.lUID == pWD.m_listAtkID[0].m_lUID)
			{
				pObj.Set_ColorSync();
				return;
			}
		}
	}


	/// <summary>
	/// Applies a requested initial placement once; in every other frame it checks whether the
	/// camera has drifted far enough to reload.
	/// </summary>
	void Update()
	{
		if(m_pMgr.m_bWorldInit)
		{
			// Puts the camera at height 80 over the stored point and sets the size to 25. It then
			// centres on a point 5 units further on both axes, and ViewDirectPos issues the map
			// request.
			Camera.main.transform.position = new Vector3(m_pMgr.m_fWorldInitPosX, 80.0f, m_pMgr.m_fWorldInitPosZ);
			m_pMgr.m_fWorldInitSize = 25.0f;
			ViewDirectPos( new Vector3(m_pMgr.m_fWorldInitPosX+5.0f, m_pMgr.m_fWY, m_pMgr.m_fWorldInitPosZ+5.0f), m_pMgr.m_fWorldInitSize);
			m_pMgr.m_bWorldInit = false;
			// ViewDirectPos stored the offset point as the reference; replacing it with the
			// recorded camera position makes later drift measure from where the camera actually
			// is.
			m_pMgr.m_fWorldInitPosX = m_v3CamPos.x;
			m_pMgr.m_fWorldInitPosZ = m_v3CamPos.z;
		}
		else
		{
			Check_LoadTile();
		}
	}


	/// <summary>
	/// A tile is blocked when the object grid holds 1 or the tool table's m_abyBlock holds 0;
	/// without the tool table nothing counts as blocked. Callers must pass indices inside the grid.
	/// </summary>
	public bool IS_Block(int nTileX, int nTileY)
	{
		if(m_pTool == null) return false;
		return (m_pWCObj.aubyBlock[nTileX,nTileY] == 1) || (m_pTool.m_abyBlock[nTileX,nTileY] == 0);
	}

	/// <summary>
	/// Checks the half-open rectangle [nSX,nEX) by [nSY,nEY); any part outside 0..1200 counts as
	/// blocked. For example, (10,10,12,12) checks the four tiles from (10,10) to (11,11). nSY
	/// itself serves as the row counter.
	/// </summary>
	public bool IS_BuildBlock(int nSX, int nSY, int nEX, int nEY)
	{
		if(nSX < 0 || nEX > 1200 || nSY < 0 || nEY > 1200) return true;
		
		for( ; nSY<nEY; ++nSY )
		{
			for( int i=nSX; i<nEX; ++i )
			{
				if( IS_Block(i, nSY) == true ) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Delegates to the grid, where Load_GuildBuild registers alliance areas.
	/// </summary>
	public bool IS_GuildArea(int nSX, int nSY, int nEX, int nEY, int nMode)
	{
		return m_pGrid.IS_GuildArea(nSX, nSY, nEX, nEY, nMode);
	}

	/// <summary>
	/// Marks or clears an nSize by nSize square whose lowest corner is (nTileX, nTileY), then
	/// resets the grid overlay. Size 2 at (10,20) touches (10,20), (11,20), (10,21) and (11,21). A
	/// negative nTileX is ignored; no other bound is checked.
	/// </summary>
	public void Set_Block(int nTileX, int nTileY, int nSize, bool bBlock)
	{
		if(nTileX < 0) return;

		for( int i=0; i<nSize; ++i )
		{
			for( int j=0; j<nSize; ++j )
			{
				m_pWCObj.aubyBlock[nTileX+i, nTileY+j] = (byte)(bBlock ? 1 : 0);  
			}
		}
		
		m_pGrid.Reset_Grid( true );
	}

	public void ViewSelectGrid( bool bView, Vector3 v3Pos )
	{
		m_pGrid.Set_SelectGrid( bView, v3Pos );
	}

	public void ViewGrid( bool bView )
	{
		m_pGrid.Set_ViewGrid( bView );
	}
	
	/// <summary>
	/// With bReset, the window around the last recorded camera position is requested again at once
	/// with the reset flag. Otherwise nothing happens while the camera has not moved. After a move,
	/// the drift in tiles is compared with m_fReLoadDis, doubled while moving. With threshold 10
	/// and 4-unit tiles, a 48-unit drift is 12 tiles: it reloads once the camera stops, but not
	/// during the move.
	/// </summary>
	public void Check_LoadTile( bool bReset = false )
	{
		if( bReset )
		{
			Load_MapInfo( m_pMgr.m_nServerNo, (int)((m_v3CamPos.x) / m_pMgr.m_nTileW), (int)((m_v3CamPos.z) / m_pMgr.m_nTileH), null, bReset );
			m_pMgr.m_fWorldInitPosX = m_v3CamPos.x;
			m_pMgr.m_fWorldInitPosZ = m_v3CamPos.z;
			return;
		}

		if( Camera.main.transform.position.Equals(m_v3CamPos))
		{
			return;
		}

		Camera_Move pCM = Camera.main.transform.GetComponent<Camera_Move>();

		int nTimes;
		if( pCM.IS_Move(true) == true )
		{
			nTimes = 2;
		}
		else
		{
			nTimes = 1;
		}

		// CameraPos
		m_v3CamPos = pCM.transform.position;
		
		// Distance in the x-z map plane, with the reference truncated to whole units and divided
		// by the tile width to give tiles.
		float fX = (Vector2.Distance(new Vector2(m_v3CamPos.x, m_v3CamPos.z), new Vector2((int)m_pMgr.m_fWorldInitPosX, (int)m_pMgr.m_fWorldInitPosZ) )) / (float)m_pMgr.m_nTileW;
		if( Mathf.Abs(fX) > m_fReLoadDis*nTimes )
		{
			Load_MapInfo( m_pMgr.m_nServerNo, (int)((m_v3CamPos.x) / m_pMgr.m_nTileW), (int)((m_v3CamPos.z) / m_pMgr.m_nTileH) );
			// The reference moves to the new centre, so the next reload needs another full drift.
			m_pMgr.m_fWorldInitPosX = m_v3CamPos.x;
			m_pMgr.m_fWorldInitPosZ = m_v3CamPos.z;
		}
	}

	/// <summary>
	/// Passing true suppresses the player's own castle as described for m_bNoLoadMyCastle; it
	/// affects later merges and loader passes.
	/// </summary>
	public void No_MyCastle(bool bLoad)
	{
		m_bNoLoadMyCastle = bLoad;
	}
	
	/// <summary>
	/// Forwards effect requests to the world effect component and returns the transform it gives
	/// back.
	/// </summary>
	public Transform StartEff( EWorldEff eEff, Transform tfTarget, object[] aobjValue, EWorldObj_Type eWobjType )
	{
		return m_pWorldEff.StartEff( eEff, tfTarget, aobjValue, eWobjType );
	}

	/// <summary>
	/// Asks the server for a map object of the given kind and level. On success, the reply's two
	/// 16-bit tile coordinates are handed to the auto-select state, which Check_Auto_Select acts
	/// on. Errors are shown except during the tutorial. The callback is invoked unconditionally, so
	/// callers must pass one.
	/// </summary>
	public void Search( int nKind, int nLV, NetDelegate pCB )
	{
		m_SearchCB = pCB;

		object[] aobjValue = new object[2];
		aobjValue[0] = nKind;
		aobjValue[1] = nLV;
		
		m_pNet.PushCmd( EProtocol.REQ_MAP_SEARCH, true, aobjValue, (NetData data, ushort ushOutCode) =>
		{
			if( ushOutCode != 0 )
			{
				if( m_pUser.m_pTuto.m_bISTuto == false )
				{
					m_pNet.Start_ErrorMsg_Base();
				}
			}
			else
			{
                int nX = data.m_pData.ReadInt16();
                int nY = data.m_pData.ReadInt16();
				
				m_pMgr.m_pWorldAutoSelect.Set_Select_Obj( nX, nY, true );
			}
			m_SearchCB( ushOutCode );
		});
	}

	/// <summary>
	/// Sets every active castle and building of alliance GID back to IDLE. It then calls Destroy on
	/// the corps component of each active corps whose lUID equals nRebelIdx and whose nKind is 1.
	/// The list entries themselves stay in place.
	/// </summary>
	public void End_Rebel(int GID,int nRebelIdx)
	{
		for(int i = 0; i < m_listUser.Count; i++)
		{
			if(m_listUser[i].nGID == GID)
			{
				m_listUser[i].eState = EMapObjState.IDLE;
			}
		}
		for(int i = 0; i < m_listGuild.Count; i++)
		{
			if(m_listGuild[i].nGID == GID)
			{
				m_listGuild[i].eState = EMapObjState.IDLE;
			}
		}
		for(int i = m_listCorps.Count - 1; i > -1; i--)
		{
			if(m_listCorps[i].lUID == nRebelIdx && m_listCorps[i].nKind ==1)
			{
				m_listCorps[i].objLoad.GetComponent<WorldObj_Corps>().Destroy();
			}
		}
	}

	/// <summary>
	/// Exposes the same world effect component that StartEff forwards to.
	/// </summary>
	public World_Eff GetWorldCanvas()
	{
		return m_pWorldEff;
	}

}

/*
 * Draws a tile grid over Unity terrain and answers tile-ownership queries for guild areas.
 * ViewGrid casts rays through the four screen corners onto a ground plane to find the visible tile
 * range. It then rebuilds vertex lists for tile outlines and a selected-tile outline, and lets
 * each guild entry mark its visible tiles. FixedUpdate calls it again when the camera moves, zooms
 * or a reset is requested. OnRenderObject sends those lists, the guild areas and a fixed ring of
 * attack-castle quads to the GPU in one GL.QUADS batch. Start must run first, because GetV3Rect
 * needs the terrain and its sample scales.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenQuadGrid : Mgr
{
	Terrain m_pTerrain = null;
	Vector3 m_v3CamPos;
	float	m_fOSize;
	/// <summary>
	/// World units per heightmap sample along x and z; GetV3Rect divides by these to turn a world
	/// position into a sample index for GetHeight.
	/// </summary>
	float	m_fScaleX;
	float	m_fScaleY;
	/// <summary>
	/// Width of each edge strip in a tile outline; every outline is four strips of this width laid
	/// inside the tile edges.
	/// </summary>
	float	m_fQuadW = 0.4f;
	/// <summary>
	/// Static, so one material is created lazily and shared by every instance.
	/// </summary>
	static Material m_pLineMaterial;
	bool	m_bShowGrid = false;
	bool	m_bShowSelectGrid = false;
	Vector3 m_v3SelectTile;
	Camera  camMain;
	/// <summary>
	/// Outline vertices for grid tiles, 16 per tile (four quads of four vertices), rebuilt by
	/// ViewGrid.
	/// </summary>
	List<Vector3>	m_QuadV3List = new List<Vector3>();
	List<Vector3>	m_SelectLineList = new List<Vector3>();
	List<ScreenQuadGrid_Guild> m_listGuild = new List<ScreenQuadGrid_Guild>();
	bool					m_bAtkCastleGrid = false;
	/// <summary>
	/// Attack-castle quads, four vertices each, filled once by SetAtkCastleGrid; the gradient in
	/// OnRenderObject and the visibility test both step through it by four.
	/// </summary>
	List<Vector3>	m_AtkCastleList = new List<Vector3>();
	/// <summary>
	/// Rays through the four screen corners, in the order bottom-left, top-right, top-left,
	/// bottom-right.
	/// </summary>
	Ray[]			arayViewPort = new Ray[4];
	Vector3[]		av3CheckPos = new Vector3[4];
	Vector3			v3Rotation;
	/// <summary>
	/// When true, FixedUpdate rebuilds on every tick, not only after the camera moves.
	/// </summary>
	bool			bReset = false;
	/// <summary>
	/// Pulse state for the selected-tile outline: direction of the fade and seconds spent in it.
	/// </summary>
	int				m_nAniMode = 0;
	float			m_fTime = 0f;
 
	void Start()
	{
		camMain = Camera.main;
		if( m_pTerrain == null )
		{
			m_pTerrain = UtilClass.FindGameObject( typeof(Terrain) ) as Terrain;
		}

		// Both scales must be set before any GetV3Rect call, including those SetAtkCastleGrid
		// makes just below.
		m_fScaleX = m_pTerrain.terrainData.size.x / m_pTerrain.terrainData.heightmapWidth;
		m_fScaleY = m_pTerrain.terrainData.size.z / m_pTerrain.terrainData.heightmapHeight;

		// Hides the grid and clears bReset; the corner rays get filled later by FixedUpdate
		// through Check_CamRotation.
		Set_ViewGrid( false );
		SetAtkCastleGrid();
	}

	/// <summary>
	/// Returns false when the main camera's local Euler angles equal the cached v3Rotation.
	/// Otherwise it updates v3Rotation and rebuilds the four corner rays, returning true.
	/// </summary>
	bool Check_CamRotation()
	{
		Transform tLocalTransform = Camera.main.transform;
		if( tLocalTransform.localRotation.eulerAngles.Equals( v3Rotation ) )
		{
			return false;
		}
		
		v3Rotation = transform.localRotation.eulerAngles;

		arayViewPort[0] = Camera.main.ScreenPointToRay(Vector3.zero);
		arayViewPort[1] = Camera.main.ScreenPointToRay(new Vector2(Screen.width, Screen.height));
		arayViewPort[2] = Camera.main.ScreenPointToRay(new Vector2(0, Screen.height));
		arayViewPort[3] = Camera.main.ScreenPointToRay(new Vector2(Screen.width, 0 ) );

		return true;
	}

	/// <summary>
	/// True when the rectangle [nSX,nEX) x [nSY,nEY) lies wholly inside one guild that is listed in
	/// the user's friendship list with ALLIANCE grade. The user's own guild entry is skipped. An
	/// alliance guild is only tested if it holds the start tile, and the first such guild that has
	/// a missing or bDot tile ends the search with false. For example, nSX=10, nEX=12, nSY=5, nEY=6
	/// checks tiles (10,5) and (11,5). With an empty rectangle, holding the start tile alone
	/// returns true.
	/// </summary>
	public	bool IS_AllianceArea( int nSX, int nSY, int nEX, int nEY )
	{
		WC_GuildBuild pTarget;
		for( int i = m_listGuild.Count -1; i > -1; i-- )
		{
			if( m_listGuild[i].Equals( m_pUser.m_pGuild.m_nIdx ) )
				continue;

			for( int j = m_pUser.m_pGuild.m_listFriendship.Count -1; j > -1; j-- )
			{
				if( m_listGuild[i].Equals( m_pUser.m_pGuild.m_listFriendship[j].m_nIdx ) && m_pUser.m_pGuild.m_listFriendship[j].m_eFGrade == EFriendshipGrade.ALLIANCE )
				{
					if( m_listGuild[i].IS_Area( nSX, nSY ) != null )
					{
						for( int y = nSY; y < nEY; y++ )
						{
							for( int x = nSX; x < nEX; x++ )
							{
								pTarget = m_listGuild[i].IS_Area( x, y );
								if( pTarget == null || pTarget.bDot )
									return false;
							}
						}
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Tests a tile rectangle by nMode. Mode 0 is true if any tile is a non-bDot tile of the user's
	/// guild. Mode 1 is true if the rectangle is fully covered, as described below. Mode 2 is true
	/// if any tile is a non-bDot tile of any other guild. Any other mode returns false. The loops
	/// advance nSY itself, so it is consumed.
	/// </summary>
	public	bool IS_GuildArea( int nSX, int nSY, int nEX, int nEY, int nMode )
	{
		WC_GuildBuild pTarget;
		switch( nMode )
		{
		case 0:
			for( ; nSY < nEY; nSY++ )
			{
				for( int x = nSX; x < nEX; x++ )
				{
					pTarget = m_pUser.m_pGuild.IS_Area( x, nSY );
					if( pTarget != null && pTarget.bDot == false )
						return true;
				}
			}
			break;

		case 1:
			// Mode 1 first requires the user's own tile (m_nPosX, m_nPosY) to lie in an alliance
			// area or, failing that, in a non-bDot tile of the user's guild; otherwise it returns
			// false before the rectangle is looked at.
			if( IS_AllianceArea( m_pUser.m_nPosX, m_pUser.m_nPosY, m_pUser.m_nPosX + 1, m_pUser.m_nPosY + 1) == false )
			{
				// 기본 길드 영역체크
                for (int y = m_pUser.m_nPosY, eY = m_pUser.m_nPosY + 1 ; y < eY; y++)
                {
                    for (int x = m_pUser.m_nPosX, eX = m_pUser.m_nPosX + 1; x < eX; x++)
                    {
                        pTarget = m_pUser.m_pGuild.IS_Area(x, y);
                        if (pTarget == null || pTarget.bDot)
                            return false;
                    }
                }
			}

			// 동맹 길드 영역체크
			if( IS_AllianceArea( nSX, nSY, nEX, nEY ) )
				return true;

			// 길드 영역체크
			for( ; nSY < nEY; nSY++ )
			{
				for( int x = nSX; x < nEX; x++ )
				{
					pTarget = m_pUser.m_pGuild.IS_Area( x, nSY );
					if( pTarget == null || pTarget.bDot )
						return false;
				}
			}
			// Reached only when every tile is covered; an empty rectangle (nSX >= nEX or nSY >=
			// nEY) also lands here and returns true.
			return true;

		// Any single non-bDot tile from any other guild is enough for true.
		case 2:
			for( int i = m_listGuild.Count -1; i > -1; i-- )
			{
				if( m_listGuild[i].Equals( m_pUser.m_pGuild.m_nIdx ) )
					continue;

				for( int y = nSY; y < nEY; y++ )
				{
					for( int x = nSX; x < nEX; x++ )
					{
						pTarget = m_listGuild[i].IS_Area( x, y );
						if( pTarget != null && pTarget.bDot == false )
							return true;
					}
				}
			}
			break;
		}
		return false;
	}

	//길드 건설물
	public void Add_Area( WC_GuildBuild pBuild )
	{
		// Routes a building to the guild entry whose Equals matches pBuild.nGID, creating and
		// appending a new entry when none matches.
		for( int i = m_listGuild.Count -1; i > -1; i-- )
		{
			if( m_listGuild[i].Equals( pBuild.nGID ) )
			{
				m_listGuild[i].Add_Build( pBuild );
				return;
			}
		}
		ScreenQuadGrid_Guild pGuild = new ScreenQuadGrid_Guild( pBuild.nGID );
		m_listGuild.Add( pGuild );

		pGuild.Add_Build( pBuild );
	}

	/// <summary>
	/// Does nothing when no entry matches pBuild.nGID; an entry stays in m_listGuild even after its
	/// buildings are removed.
	/// </summary>
	public void Remove_Area( WC_GuildBuild pBuild )
	{
		for( int i = m_listGuild.Count -1; i > -1; i-- )
		{
			if( m_listGuild[i].Equals( pBuild.nGID ) )
			{
				m_listGuild[i].Remove_Build( pBuild );
				return;
			}
		}
	}


	//------
	public void Set_ViewGrid( bool bView )
	{
		// Hiding only clears the flag; the old m_QuadV3List is kept but OnRenderObject skips it
		// while m_bShowGrid is false.
		m_bShowGrid = bView;
		bReset = false;

		if( bView )
		{
			Check_CamRotation();
			ViewGrid();
		}
	}

	/// <summary>
	/// Rebuilds at once so the selected outline appears without waiting for camera movement, and
	/// restarts its pulse at full white.
	/// </summary>
	public void Set_SelectGrid( bool bView, Vector3 v3Pos )
	{
		m_bShowSelectGrid = bView;
		m_v3SelectTile = v3Pos;

		ViewGrid();
		m_nAniMode = 0;
		m_fTime = 0f;
	}

	public void Reset_Grid( bool bReDraw )
	{
		bReset = bReDraw;
	}

	/// <summary>
	/// Corner rays are refreshed every tick, but without bReset a rebuild happens only when the
	/// camera position or orthographic size differs from the values ViewGrid stored last time.
	/// </summary>
	void FixedUpdate()
	{
		if( bReset )
		{
			Check_CamRotation();
			ViewGrid();
		}
		else
		{
			Check_CamRotation();

			if (m_v3CamPos != Camera.main.transform.position || m_fOSize != Camera.main.orthographicSize)
			{
				ViewGrid();
			}
		}
	}

	/// <summary>
	/// Screen-space visibility test with margins in pixels: tileW*10 to the left and right,
	/// tileH*20 below, and none above. For example, with m_nTileW = 4, x from -40 up to
	/// Screen.width + 40 passes.
	/// </summary>
	bool IS_Screen( Vector3 v3ScrPos )
	{
		int			nW = m_pMgr.m_nTileW * 10;
		int			nH = m_pMgr.m_nTileH * 20;

		return (v3ScrPos.x+nW >= 0.0f && v3ScrPos.x-nW <= Screen.width && v3ScrPos.y+nH >= 0.0f && v3ScrPos.y <= Screen.height);
	}


	/// <summary>
	/// Builds the per-frame vertex data from the corner rays, so Check_CamRotation must have filled
	/// arayViewPort before the first call.
	/// </summary>
	public void ViewGrid()
	{
		float	fMinX = 0f;
		float	fMaxX = 0f;
		float	fMinZ = 0f;
		float	fMaxZ = 0f;
		int		nMaxTile = 1200;

		{
			// 화면이 플레이어 시야보다 크까?
			if ( camMain.transform.position.y > 90)
			{
				// Above height 90 only the tile outlines are cleared. The selected outline, guild
				// marks and cached camera values are kept, so FixedUpdate calls this again on
				// every tick while the camera stays up there.
				m_QuadV3List.Clear();
				return;
			}

			// Intersects each corner ray with the plane y = m_pMgr.m_fWY using t = (m_fWY -
			// origin.y) / direction.y.
			for( int i = 0; i < 4; i++ ) av3CheckPos[i] = arayViewPort[i].origin + arayViewPort[i].direction * ( m_pMgr.m_fWY - arayViewPort[i].origin.y ) / arayViewPort[i].direction.y;

			// Axis-aligned x/z bounds of the four ground points, i.e. the visible footprint.
			fMinX = Mathf.Min( av3CheckPos[0].x, av3CheckPos[1].x );
			fMaxX = Mathf.Max( av3CheckPos[0].x, av3CheckPos[1].x );
			fMinZ = Mathf.Min( av3CheckPos[0].z, av3CheckPos[1].z );
			fMaxZ = Mathf.Max( av3CheckPos[0].z, av3CheckPos[1].z );
			for( int i = 2; i < 4; i++ )
			{
				fMinX = Mathf.Min( fMinX, av3CheckPos[i].x );
				fMaxX = Mathf.Max( fMaxX, av3CheckPos[i].x );
				fMinZ = Mathf.Min( fMinZ, av3CheckPos[i].z );
				fMaxZ = Mathf.Max( fMaxZ, av3CheckPos[i].z );
			}
		}

		// Bounds become tile indices with one tile of padding each side, clamped to [0, 1200]. For
		// example, with m_nTileW = 4, minX = 37.5 gives (int)9.375 - 1 = 8 and maxX = 81 gives 20
		// + 1 = 21. Columns 8 to 20 are then visited.
		int			nTileSX = (int)(fMinX / m_pMgr.m_nTileW) - 1;
		if( nTileSX < 0 ) nTileSX = 0;
		int			nTileEX = (int)(fMaxX / m_pMgr.m_nTileW) + 1;
		if( nTileEX > nMaxTile ) nTileEX = nMaxTile;

		int			nTileSY = (int)(fMinZ / m_pMgr.m_nTileH) - 1;
		if( nTileSY < 0 ) nTileSY = 0;
		int			nTileEY = (int)(fMaxZ / m_pMgr.m_nTileH) + 1;
		if( nTileEY > nMaxTile ) nTileEY = nMaxTile;

		int			nTileY;
		int			nTileX;
		int			nPosY = nTileSY * m_pMgr.m_nTileH;
		Vector3		v3ScrPos;
		m_QuadV3List.Clear();
		// Guild entries clear their marks before the loop below sets them again for the visible
		// tiles.
		for( int i = m_listGuild.Count -1; i > -1; i-- )
			m_listGuild[i].Init_Grid();

		Vector3[]	av3Pos;
		bool 		bBlock = false;
		m_SelectLineList.Clear();
		if( m_bShowSelectGrid == true )
		{
			v3ScrPos = camMain.WorldToScreenPoint( m_v3SelectTile );
			if ( IS_Screen( v3ScrPos ) == true )
			{
				// Snaps the selected position down to its tile origin by truncating; it is
				// outlined only if that position passes IS_Screen.
				int			nPosX = (int)(m_v3SelectTile.x / m_pMgr.m_nTileW) * m_pMgr.m_nTileW;
				int			nPosZ = (int)(m_v3SelectTile.z / m_pMgr.m_nTileH) * m_pMgr.m_nTileH;
				av3Pos = GetV3Rect( nPosX, nPosZ );
				
				// Four strips, each as four quad vertices: left edge widened +x, top edge widened
				// -z, right edge widened -x, bottom edge widened +z.
				m_SelectLineList.Add( av3Pos[0] );
				m_SelectLineList.Add( av3Pos[2] );
				m_SelectLineList.Add( new Vector3( av3Pos[2].x + m_fQuadW, av3Pos[2].y, av3Pos[2].z ) );
				m_SelectLineList.Add( new Vector3( av3Pos[0].x + m_fQuadW, av3Pos[0].y, av3Pos[0].z ) );
				
				m_SelectLineList.Add( av3Pos[2] );
				m_SelectLineList.Add( av3Pos[3] );
				m_SelectLineList.Add( new Vector3( av3Pos[3].x, av3Pos[3].y, av3Pos[3].z - m_fQuadW ) );
				m_SelectLineList.Add( new Vector3( av3Pos[2].x, av3Pos[2].y, av3Pos[2].z - m_fQuadW ) );

				m_SelectLineList.Add( av3Pos[3] );
				m_SelectLineList.Add( av3Pos[1] );				
				m_SelectLineList.Add( new Vector3( av3Pos[1].x - m_fQuadW, av3Pos[1].y, av3Pos[1].z ) );
				m_SelectLineList.Add( new Vector3( av3Pos[3].x - m_fQuadW, av3Pos[3].y, av3Pos[3].z ) );

				m_SelectLineList.Add( av3Pos[1] );
				m_SelectLineList.Add( av3Pos[0] );
				m_SelectLineList.Add( new Vector3( av3Pos[0].x, av3Pos[0].y, av3Pos[0].z + m_fQuadW ) );
				m_SelectLineList.Add( new Vector3( av3Pos[1].x, av3Pos[1].y, av3Pos[1].z + m_fQuadW ) );
			}
		}

		// nTileSY is the row index and nPosY its world z; in the inner loop nTileY is the column
		// index and nTileX its world x.
		for( ; nTileSY < nTileEY; nTileSY++ )
		{
			nTileX = nTileSX * m_pMgr.m_nTileW;
			// Visibility is judged from the tile's origin corner at height 0, not from its terrain
			// height.
			for ( nTileY = nTileSX; nTileY < nTileEX; nTileY++, nTileX += m_pMgr.m_nTileW )
			{
				v3ScrPos = camMain.WorldToScreenPoint( new Vector3(nTileX, 0.0f, nPosY) );
				if ( IS_Screen( v3ScrPos ) == false )
					continue;

				// Guild entries are given every visible tile, including blocked ones; the block
				// flag only suppresses the grid outline.
				bBlock = m_pWCObj.IS_Block( nTileY, nTileSY );
				av3Pos = GetV3Rect( nTileX, nPosY );

				int	nCnt = m_listGuild.Count -1;
				for( ; nCnt > -1; nCnt-- )
					m_listGuild[nCnt].Set_Area( av3Pos, nTileY, nTileSY );
				
				
				if( m_bShowGrid == true )
				{
					if( bBlock == true )
						continue;
					m_QuadV3List.Add( av3Pos[0] );
					m_QuadV3List.Add( av3Pos[2] );
					m_QuadV3List.Add( new Vector3( av3Pos[2].x + m_fQuadW, av3Pos[2].y, av3Pos[2].z ) );
					m_QuadV3List.Add( new Vector3( av3Pos[0].x + m_fQuadW, av3Pos[0].y, av3Pos[0].z ) );

					m_QuadV3List.Add( av3Pos[2] );
					m_QuadV3List.Add( av3Pos[3] );
					m_QuadV3List.Add( new Vector3( av3Pos[3].x, av3Pos[3].y, av3Pos[3].z - m_fQuadW ) );
					m_QuadV3List.Add( new Vector3( av3Pos[2].x, av3Pos[2].y, av3Pos[2].z - m_fQuadW ) );

					m_QuadV3List.Add( av3Pos[3] );
					m_QuadV3List.Add( av3Pos[1] );				
					m_QuadV3List.Add( new Vector3( av3Pos[1].x - m_fQuadW, av3Pos[1].y, av3Pos[1].z ) );
					m_QuadV3List.Add( new Vector3( av3Pos[3].x - m_fQuadW, av3Pos[3].y, av3Pos[3].z ) );

					m_QuadV3List.Add( av3Pos[1] );
					m_QuadV3List.Add( av3Pos[0] );
					m_QuadV3List.Add( new Vector3( av3Pos[0].x, av3Pos[0].y, av3Pos[0].z + m_fQuadW ) );
					m_QuadV3List.Add( new Vector3( av3Pos[1].x, av3Pos[1].y, av3Pos[1].z + m_fQuadW ) );
				}
			}
			nPosY += m_pMgr.m_nTileH;
		}

		// The attack-castle ring is drawn only if the first vertex of at least one of its quads
		// passes IS_Screen.
		m_bAtkCastleGrid = false;
		for( int i = 0; i < m_AtkCastleList.Count; i += 4 )
		{
			if( IS_Screen( camMain.WorldToScreenPoint( m_AtkCastleList[i] ) ) == true )
			{
				m_bAtkCastleGrid = true;
				break;
			}
		}

		// Stored last so FixedUpdate can tell whether the camera has moved since this build.
		m_v3CamPos = camMain.transform.position;
		m_fOSize = Camera.main.orthographicSize;
	}

	/// <summary>
	/// Returns four corners of a tile whose origin is (fPosX, fPosZ): [0] origin, [1] +x, [2] +z,
	/// [3] both, each lifted 0.1 above the sampled terrain height.
	/// </summary>
	public Vector3[] GetV3Rect( float fPosX, float fPosZ )
	{		
		Vector3[] av3Tile = new Vector3[4];
		// Heightmap sample indices, measured from the terrain's position and divided by the
		// per-sample scale.
		int fx = (int)( ( fPosX - this.m_pTerrain.transform.position.x ) / m_fScaleX );
		int ex = (int)(( fPosX + m_pMgr.m_nTileW - this.m_pTerrain.transform.position.x ) / m_fScaleX );
		int fz = (int)( ( fPosZ - this.m_pTerrain.transform.position.z ) / m_fScaleY );
		int ez = (int)(( fPosZ + m_pMgr.m_nTileH - this.m_pTerrain.transform.position.z ) / m_fScaleY );
		
		// Corners are inset by 0.5 and span W-1, leaving a one-unit gap between neighbours. For
		// example, x = 32 with W = 4 gives corners at 32.5 and 35.5.
		fPosX += 0.5f;
		fPosZ += 0.5f;
		av3Tile[0] = new Vector3( fPosX, this.m_pTerrain.terrainData.GetHeight( fx, fz ) + 0.1f, fPosZ );
		av3Tile[1] = new Vector3( fPosX + m_pMgr.m_nTileW - 1, this.m_pTerrain.terrainData.GetHeight( ex, fz ) + 0.1f, fPosZ);
		av3Tile[2] = new Vector3( fPosX, this.m_pTerrain.terrainData.GetHeight( fx, ez ) + 0.1f, fPosZ + m_pMgr.m_nTileH - 1 );
		av3Tile[3] = new Vector3( fPosX + m_pMgr.m_nTileW - 1, this.m_pTerrain.terrainData.GetHeight( ex, ez ) + 0.1f, fPosZ + m_pMgr.m_nTileH - 1 );

		return av3Tile;
	}

	/// <summary>
	/// Runs inside Unity's render callback and draws every list in one GL.QUADS batch, so each list
	/// and Draw_Area must supply vertices in groups of four.
	/// </summary>
	public void OnRenderObject()
	{
        // Standard Unity colored-line setup: alpha blending, no culling, no depth writes, so lines
        // do not hide each other.
        if( !m_pLineMaterial )
		{
	        Shader shader = Shader.Find ("Hidden/Internal-Colored");
			m_pLineMaterial = new Material( shader );
			m_pLineMaterial.hideFlags = HideFlags.HideAndDontSave;
			// Set blend mode
			m_pLineMaterial.SetInt ("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			m_pLineMaterial.SetInt ("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			// Turn off backface culling, depth writes
			m_pLineMaterial.SetInt ("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
			m_pLineMaterial.SetInt ("_ZWrite", 0);		
		}

		m_pLineMaterial.SetPass(0);
		GL.PushMatrix();
		// Vertices are transformed by this object's transform, so the grid follows it.
		GL.MultMatrix(this.transform.localToWorldMatrix);

		{
	        GL.Begin(GL.QUADS);				
			if( m_bShowSelectGrid == true )
			{
				float	fTime = 1f;
				// Each fade direction lasts one second: once m_fTime passes 1, the mode flips and
				// the timer restarts. Mode 0 fades from opaque to half alpha, and mode 1 fades
				// back.
				m_fTime += Time.smoothDeltaTime;
				if( m_fTime > fTime )
				{
					m_nAniMode = 1 - m_nAniMode;
					if( m_fTime > fTime )
					{
						m_fTime = 0f;
					}
				}
			
				GL.Color( m_nAniMode == 0 ? Color.Lerp( Color.white, new Color( 1, 1, 1, 0.5f ), m_fTime / fTime ) : Color.Lerp( new Color( 1, 1, 1, 0.5f ), Color.white, m_fTime / fTime ) );

				int	nCnt = m_SelectLineList.Count;
				for( int i = 0; i < nCnt; i++ )
					GL.Vertex( m_SelectLineList[i] );
			}

			GL.Color( Color.white );
			if( m_bShowGrid == true )
			{
				int	nCnt = m_QuadV3List.Count;
				for( int i = 0; i < nCnt; i++ )
					GL.Vertex( m_QuadV3List[i] );
			}

			// Guild areas are drawn inside the same Begin/End, after the grid, with the current
			// color left at white.
			for( int i = m_listGuild.Count -1; i > -1; i-- )
				m_listGuild[i].Draw_Area();

			Color cTemp = Color.black;
			if( m_bAtkCastleGrid )
			{
				int	nCnt = m_AtkCastleList.Count;
				// The first two vertices of each quad get 0.7 alpha black and the last two are
				// fully transparent. The main strips list their outer-edge vertices first, so they
				// fade toward the tile interior.
				for( int i = 0; i < nCnt ; i += 4 )
				{
					GL.Color( new Color( cTemp.r, cTemp.g, cTemp.b, 0.7f ) );
					GL.Vertex( m_AtkCastleList[i] );
					GL.Vertex( m_AtkCastleList[i+1] );
					GL.Color( new Color( cTemp.r, cTemp.g, cTemp.b, 0.0f ) );
					GL.Vertex( m_AtkCastleList[i+2] );
					GL.Vertex( m_AtkCastleList[i+3] );
				}
			}


			GL.Color( Color.white );
			GL.End();
		}

        GL.PopMatrix();
	}

	/// <summary>
	/// Adds 24 tiles lying on the four sides of the square spanned by tile coordinates 594 to 605.
	/// There are two runs of three tiles per side. Each call appends to m_AtkCastleList, which is
	/// never cleared, so repeated calls duplicate quads.
	/// </summary>
	public void SetAtkCastleGrid()
	{
		AddAtkCastleGrid( 603, 605, true, false, false, false ); //0
		AddAtkCastleGrid( 602, 605, true, false, true, false ); //1
		AddAtkCastleGrid( 601, 605, false, false, true, false ); //2

		AddAtkCastleGrid( 598, 605, true, false, false, false ); //3
		AddAtkCastleGrid( 597, 605, true, false, true, false ); //4
		AddAtkCastleGrid( 596, 605, false, false, true, false ); //5

		AddAtkCastleGrid( 594, 603, false, false, false, true ); //6
		AddAtkCastleGrid( 594, 602, false, true, false, true ); //7
		AddAtkCastleGrid( 594, 601, false, true, false, false ); //8

		AddAtkCastleGrid( 594, 598, false, false, false, true ); //9
		AddAtkCastleGrid( 594, 597, false, true, false, true ); //10
		AddAtkCastleGrid( 594, 596, false, true, false, false ); //11

		AddAtkCastleGrid( 596, 594, false, false,  true, false ); //12
		AddAtkCastleGrid( 597, 594, true, false,  true, false ); //13
		AddAtkCastleGrid( 598, 594, true, false, false, false ); //14

		AddAtkCastleGrid( 601, 594, false, false,  true, false ); //15
		AddAtkCastleGrid( 602, 594, true, false,  true, false ); //16
		AddAtkCastleGrid( 603, 594, true, false, false, false ); //17

		AddAtkCastleGrid( 605, 596, false,  true, false, false ); //18
		AddAtkCastleGrid( 605, 597, false,  true, false,  true ); //19
		AddAtkCastleGrid( 605, 598, false, false, false,  true ); //20

		AddAtkCastleGrid( 605, 601, false,  true, false, false ); //21
		AddAtkCastleGrid( 605, 602, false,  true, false,  true ); //22
		AddAtkCastleGrid( 605, 603, false, false, false,  true ); //23

	}

	/// <summary>
	/// For each side whose flag is false, it adds a strip along that edge. It then either adds two
	/// corner quads, when the neighbouring side is also drawn, or extends the strip past the corner
	/// into the next tile.
	/// </summary>
	public void AddAtkCastleGrid( int nX, int nY, bool bLeftGuildField, bool bTopGuildField, bool bRightGuildField, bool bBottomGuildField )
	{
		// Strips are 2 units deep and stop 2.75 short of each corner. Corner quads meet at a point
		// 1 unit in from both edges. Extensions reach 1 + 2.75 = 3.75 beyond the corner.
		float fRealQuadLen = 2;
		float fOffset = 1;
		float fMargin = 2.75f;
		// Both tile coordinates are multiplied by m_pMgr.m_nTileH to get world positions for
		// GetV3Rect.
		int nPosX = nX * m_pMgr.m_nTileH;
		int nPosY = nY * m_pMgr.m_nTileH;
		Vector3[] v3Pos = GetV3Rect( nPosX, nPosY );

		if( bLeftGuildField == false ) // 왼쪽 변
		{
			// Left strip from corner [0] to [2], depth +x.
			m_AtkCastleList.Add( new Vector3( v3Pos[0].x, v3Pos[0].y, v3Pos[0].z + fMargin ));
			m_AtkCastleList.Add( new Vector3( v3Pos[2].x, v3Pos[2].y, v3Pos[2].z - fMargin ));
			m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fRealQuadLen, v3Pos[2].y, v3Pos[2].z - fMargin ));
			m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fRealQuadLen, v3Pos[0].y, v3Pos[0].z + fMargin ));

			// The bottom side's flag decides how the lower-left corner is finished.
			if( bBottomGuildField == false ) // 아래
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fOffset, v3Pos[0].y, v3Pos[0].z + fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x, v3Pos[0].y, v3Pos[0].z + fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fRealQuadLen, v3Pos[0].y, v3Pos[0].z + fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fMargin, v3Pos[0].y, v3Pos[0].z ));

				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fOffset, v3Pos[0].y, v3Pos[0].z + fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fMargin, v3Pos[0].y, v3Pos[0].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fMargin, v3Pos[0].y, v3Pos[0].z + fRealQuadLen ));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x, v3Pos[0].y, v3Pos[0].z + fMargin ));
			}
			else
			{
				// The bottom side is not drawn, so the left strip is extended 3.75 below corner
				// [0] instead.
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x, v3Pos[0].y, v3Pos[0].z - fOffset - fMargin));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x, v3Pos[0].y, v3Pos[0].z + fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fRealQuadLen, v3Pos[0].y, v3Pos[0].z + fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fRealQuadLen, v3Pos[0].y, v3Pos[0].z - fOffset - fMargin ));
			}
		}

		// Top strip between corners [2] and [3], depth -z; the left flag decides its left corner.
		if( bTopGuildField == false ) // 상단 변
		{
			m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z ));
			m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fMargin, v3Pos[3].y, v3Pos[3].z ));
			m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fMargin, v3Pos[3].y, v3Pos[3].z - fRealQuadLen ));
			m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z - fRealQuadLen ));

			if( bLeftGuildField == false ) // 왼쪽
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fOffset, v3Pos[2].y, v3Pos[2].z - fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z - fRealQuadLen ));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x, v3Pos[2].y, v3Pos[2].z - fMargin ));

				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fOffset, v3Pos[2].y, v3Pos[2].z - fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x, v3Pos[2].y, v3Pos[2].z - fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fRealQuadLen, v3Pos[2].y, v3Pos[2].z - fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z ));
			}
			else
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x - fOffset - fMargin, v3Pos[2].y, v3Pos[2].z));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x + fMargin, v3Pos[2].y, v3Pos[2].z - fRealQuadLen ));
				m_AtkCastleList.Add( new Vector3( v3Pos[2].x - fOffset - fMargin, v3Pos[2].y, v3Pos[2].z - fRealQuadLen ));
			}
		}
		// Right strip from corner [3] down to [1], depth -x; the top flag decides its upper
		// corner.
		if( bRightGuildField == false ) // 오른쪽
		{
			m_AtkCastleList.Add( new Vector3( v3Pos[3].x, v3Pos[3].y, v3Pos[3].z - fMargin ));
			m_AtkCastleList.Add( new Vector3( v3Pos[1].x, v3Pos[1].y, v3Pos[1].z + fMargin ));
			m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fRealQuadLen, v3Pos[1].y, v3Pos[1].z + fMargin ));
			m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fRealQuadLen, v3Pos[3].y, v3Pos[3].z - fMargin ));

			if( bTopGuildField == false )// 상단
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fOffset, v3Pos[3].y, v3Pos[3].z - fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x, v3Pos[3].y, v3Pos[3].z - fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fRealQuadLen, v3Pos[3].y, v3Pos[3].z - fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fMargin, v3Pos[3].y, v3Pos[3].z ));

				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fOffset, v3Pos[3].y, v3Pos[3].z - fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fMargin, v3Pos[3].y, v3Pos[3].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fMargin, v3Pos[3].y, v3Pos[3].z - fRealQuadLen ));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x, v3Pos[3].y, v3Pos[3].z - fMargin ));
			}
			else
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x, v3Pos[3].y, v3Pos[3].z + fOffset + fMargin));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x, v3Pos[3].y, v3Pos[3].z - fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fRealQuadLen, v3Pos[3].y, v3Pos[3].z - fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[3].x - fRealQuadLen, v3Pos[3].y, v3Pos[3].z + fOffset + fMargin ));
			}
		}
		// Bottom strip from corner [1] to [0], depth +z; the right flag decides its right corner,
		// or it extends 3.75 past [1].
		if( bBottomGuildField == false )
		{
			m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z ));
			m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fMargin, v3Pos[0].y, v3Pos[0].z ));
			m_AtkCastleList.Add( new Vector3( v3Pos[0].x + fMargin, v3Pos[0].y, v3Pos[0].z + fRealQuadLen ));
			m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z + fRealQuadLen ));

			if( bRightGuildField == false )
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fOffset, v3Pos[1].y, v3Pos[1].z + fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z + fRealQuadLen ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x, v3Pos[1].y, v3Pos[1].z + fMargin ));

				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fOffset, v3Pos[1].y, v3Pos[1].z + fOffset));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x, v3Pos[1].y, v3Pos[1].z + fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fRealQuadLen, v3Pos[1].y, v3Pos[1].z + fMargin ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z ));
			}
			else
			{
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x + fOffset + fMargin, v3Pos[1].y, v3Pos[1].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x - fMargin, v3Pos[1].y, v3Pos[1].z + fRealQuadLen ));
				m_AtkCastleList.Add( new Vector3( v3Pos[1].x + fOffset + fMargin, v3Pos[1].y, v3Pos[1].z + fRealQuadLen ));
			}
		}
	}
}

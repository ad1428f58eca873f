/*
 * Builds and draws a guild territory overlay on the minimap from building positions sent by the
 * server. Load_Pos requests the realm data and refills the member and building lists.
 * View_GuildArea(true) then turns those buildings into per-tile quads, using IS_Area for coverage
 * and GetV3Rect for corners. OnRenderObject draws the stored quads with immediate-mode GL every
 * frame while the overlay is on. The quads are computed only when the overlay is switched on, so a
 * reloaded building list shows only after View_GuildArea(true) is called again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapMgr : Mgr
{
	[SerializeField]
	GameObject m_objResArea= null;
	[SerializeField]
	bool m_bGuildArea= false;
	
	static Material m_pLineMaterial;
	/// <summary>
	/// Corner vertices in groups of four, one group per covered tile in the fill list and one per
	/// border tile in the edge list, matching how GL.QUADS reads them.
	/// </summary>
	List<Vector3> m_v3AreaOutLine = new List<Vector3>();
	List<Vector3> m_v3AreaInRect = new List<Vector3>();
	
	int m_nAniMode;
	float m_fTime;
		
	public void View_ResArea(bool bView)
	{
		m_objResArea.SetActive(bView);
	}
	
	public bool is_ResArea()
	{
		return m_objResArea.activeSelf;
	}
	
	public bool is_GuildArea()
	{
		return m_bGuildArea;
	}

	public void View_GuildArea(bool bView)
	{
		m_bGuildArea = bView;

		if(m_bGuildArea)
		{
			m_nAniMode = 0;
			m_fTime = 0;
			Set_GuildArea();
		}
	}

	/// <summary>
	/// Recomputes both quad lists from the bounding box of all buildings. With no buildings the
	/// bounds stay at 1200 and 0, so the scan runs zero times and the lists stay empty.
	/// </summary>
	void Set_GuildArea()
	{
		m_v3AreaInRect.Clear();
		m_v3AreaOutLine.Clear();
		
		short shMinX=1200;
		short shMaxX=0;
		
		short shMinY=1200;
		short shMaxY=0;
		
		for(int i=0; i< m_listBuild.Count; ++i)
		{
			short shX= m_listBuild[i].shPosX;
			short shY= m_listBuild[i].shPosY;
							
			if(shX<shMinX) 
				shMinX = shX;
			if(shX> shMaxX) 
				shMaxX = shX;
											
			if(shY<shMinY) 
				shMinY = shY;
			if(shY> shMaxY) 
				shMaxY = shY;
		}

		// The 8-tile margin covers the widest area: a main building, with area 12 and tile size 2,
		// reaches 5 tiles below its position and 6 above.
		for(int x=shMinX-8; x < shMaxX+8; ++x)
		{
			for(int y=shMinY-8; y < shMaxY+8; ++y)
			{
				Set_Area(x, y);
			}
		}
	}
	
	public Vector3[] GetV3Rect(float fPosX, float fPosZ)
	{
		Vector3[] aWorld=new Vector3[4];
		
		// Positions are divided by the x scale because OnRenderObject multiplies by
		// localToWorldMatrix; for scale 2 and tile (10,4) the corners are (5,0.5,2), (5,0.5,2.5),
		// (5.5,0.5,2.5) and (5.5,0.5,2).
		float fSize = transform.localScale.x;
		fPosX /= fSize;
		fPosZ /= fSize;
		float fPlus = 1 / fSize;
		float fCx = fPlus;
		
		aWorld[0]=new Vector3(fPosX ,fPlus ,fPosZ);
		aWorld[1]=new Vector3(fPosX ,fPlus ,fPosZ +fCx);
		aWorld[2]=new Vector3(fPosX +fCx,fPlus ,fPosZ +fCx);
		aWorld[3]=new Vector3(fPosX +fCx,fPlus ,fPosZ);

		return aWorld;
	}
	
	/// <summary>
	/// Adds the tile's quad to the fill list when any building covers it, and also to the edge list
	/// when any of its four neighbours is uncovered. A neighbour beyond 0 or 1199 is never tested,
	/// so tiles on the map border always count as edge tiles.
	/// </summary>
	public void Set_Area(int nX, int nY)
	{
		MiniMapPosition IsData = IS_Area(nX, nY);
		if(IsData == null) return;
		
		bool bLeft=false;   //-x
		bool bTop=false; //z
		bool bRight=false;  //x
		bool bBot=false;   //-z
		
		if(nX>0 && IS_Area(nX-1, nY)!= null) bLeft=true;
		if(nY<1199 && IS_Area(nX, nY+1)!= null) bTop=true;
		if(nX<1199 && IS_Area(nX+1, nY)!= null) bRight=true;
		if(nY>0 && IS_Area(nX, nY-1)!= null) bBot=true;
		
		Vector3[] aPosList=GetV3Rect(nX, nY);
		
		m_v3AreaInRect.Add(aPosList[0]);
		m_v3AreaInRect.Add(aPosList[1]);
		m_v3AreaInRect.Add(aPosList[2]);
		m_v3AreaInRect.Add(aPosList[3]);
		
		if(!bLeft || !bTop || !bRight || !bBot )
		{
			m_v3AreaOutLine.Add(aPosList[0]);
			m_v3AreaOutLine.Add(aPosList[1]);
			m_v3AreaOutLine.Add(aPosList[2]);
			m_v3AreaOutLine.Add(aPosList[3]);
		}
	}

	/// <summary>
	/// Returns the last building in the list whose area holds the tile, or null when none does.
	/// </summary>
	public MiniMapPosition IS_Area(int nX, int nY)
	{
		for(int i=m_listBuild.Count-1; i>-1;--i)
		{
			if(m_listBuild[i].IS_Area(nX, nY))
			    return m_listBuild[i];
		}
		return null;
	}

	static void CreateLineMaterial() 
	{
		if (!m_pLineMaterial)
		{
			Shader aShader = Shader.Find("Hidden/Internal-Colored");
			m_pLineMaterial = new Material(aShader);
			m_pLineMaterial.hideFlags = HideFlags.HideAndDontSave;
			// Turn on alpha blending
			m_pLineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
			m_pLineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			// Turn backface culling off
			m_pLineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
			// Turn off depth writes
			m_pLineMaterial.SetInt("_ZWrite", 0);
		}
	}

	/// <summary>
	/// Fill and edge share one hue; each colour moves between two alphas by m_fTime, with
	/// m_nAniMode setting the direction.
	/// </summary>
	public void OnRenderObject() 
	{
		//----홈이 아니면 그리지 마라 --
		if(m_pUser.m_shServerNo != m_pMgr.m_nServerNo)
			return;
		
		//세력지 표시.
		if(!m_bGuildArea) return;
		CreateLineMaterial();
		m_pLineMaterial.SetPass( 0 );
		GL.PushMatrix ();
		GL.MultMatrix (transform.localToWorldMatrix);
		GL.Begin(GL.QUADS);

		int nLen=0;
		int i;
	
		float fTimeSec = 1f;
		m_fTime += Time.smoothDeltaTime;
		
		// After one second the mode flips and the timer restarts, so mode 0 fades the fill alpha
		// from 0.5 to 0.25 and mode 1 brings it back; at 0.5 s in mode 0 the alpha is 0.375.
		if(m_fTime > fTimeSec )
		{//0->1로 바꾸기
			
			m_nAniMode= 1 - m_nAniMode;
			if(m_fTime > fTimeSec ) m_fTime=0;
		}

		
		Color aInSCol = new Color(197f/255f, 224f/255f, 180f/255f,0.5f);
		Color aInECol = new Color(197f/255f, 224f/255f, 180f/255f,0.25f);
		GL.Color(m_nAniMode==0? Color.Lerp(aInSCol,aInECol,m_fTime/fTimeSec) : Color.Lerp(aInECol,aInSCol,m_fTime/fTimeSec));
		nLen=m_v3AreaInRect.Count;
		for(i=0; i< nLen; ++i)
		{
			GL.Vertex(m_v3AreaInRect[i]);
		}

		Color aOutSCol = new Color(197f/255f, 224f/255f, 180f/255f,1f);
		Color aOutECol = new Color(197f/255f, 224f/255f, 180f/255f,0.5f);
		GL.Color(m_nAniMode==0? Color.Lerp(aOutSCol,aOutECol,m_fTime/fTimeSec) : Color.Lerp(aOutECol,aOutSCol,m_fTime/fTimeSec));
		nLen=m_v3AreaOutLine.Count;
		for(i=0; i< nLen; ++i)
		{
			GL.Vertex(m_v3AreaOutLine[i]);
		}

		GL.Color(Color.white);
		GL.End();
		GL.PopMatrix ();
	}
	
	public List<MiniMapPosition> m_listMember = new List<MiniMapPosition>();                    //성정보
	public List<MiniMapPosition> m_listBuild = new List<MiniMapPosition>();

	NetDelegate m_Load_PosCB;
	
	private void Awake()
	{
		m_pMgr.m_pMinimapMgr = this;
	}
	
	/// <summary>
	/// Seeds the member list with only the user's own position, so it has content while the request
	/// is pending.
	/// </summary>
	public void Load_Pos(NetDelegate pCB)
	{
		m_Load_PosCB = pCB;
		
		m_listMember.Clear();
		m_listBuild.Clear();

		
		MiniMapPosition aMapObj_User;
		
		aMapObj_User = new MiniMapPosition();
		
		aMapObj_User.shPosX = (short)m_pUser.m_nPosX;
		aMapObj_User.shPosY = (short)m_pUser.m_nPosY;
		
		
		
		
		m_listMember.Add(aMapObj_User);
		
		
		//지도 아이템 정보 요청.
		m_pNet.PushCmd(EProtocol.REQ_MAP_REALM_INFO,true,null,
		               delegate (NetData data, ushort ushOutCode)
		{
			// On NONE the reply is read in a fixed order: an Int16 member count and that many
			// positions, one more position for the user, then an Int16 building count and that
			// many building records. The user record is merged into a member at the same
			// coordinates and added only when none matches. EMPTY_DATA keeps the seeded lists. The
			// callback runs for every code.
			switch((EOutCode)ushOutCode)
			{
			case EOutCode.NONE:

				m_listMember.Clear();
				m_listBuild.Clear();

				MiniMapPosition aMapObj;
		
	
				int nLen = data.m_pData.ReadInt16();
				for(int i=0;i<nLen; ++i)
				{
					aMapObj = new MiniMapPosition();
					aMapObj.User_Pos_Load(data.m_pData, 2);
					m_listMember.Add(aMapObj);
				}
				aMapObj_User = new MiniMapPosition();

				aMapObj_User.User_Pos_Load(data.m_pData, 1);
				for(int i=m_listMember.Count-1;i>-1 ; --i)
				{
				   if(m_listMember[i].shPosX == aMapObj_User.shPosX && m_listMember[i].shPosY == aMapObj_User.shPosY)
				     {
					    m_listMember[i].shIdx = aMapObj_User.shIdx;
					    aMapObj_User = null;
					    break;
				    }
				}

				if(aMapObj_User != null) m_listMember.Add(aMapObj_User);
				
				nLen = data.m_pData.ReadInt16();
				for(int i=0;i<nLen; ++i)
				{
					aMapObj = new MiniMapPosition();
					aMapObj.Build_Pos_Load(data.m_pData);
					m_listBuild.Add(aMapObj);
				}
				
				break;
			case EOutCode.EMPTY_DATA:break;
			default:
				m_pNet.Start_ErrorMsg_Base(null);
				break;
			}
			if(m_Load_PosCB != null) m_Load_PosCB(ushOutCode);}
		);
	}
}

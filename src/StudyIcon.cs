/*
 * Shows one research entry of a building as an icon with a level counter, and runs the checks for
 * starting or finishing that research. Set_Data stores the building, the research table, the entry
 * index and the level, then draws the icon. SelectBtn opens the info popup, whose buttons lead
 * back to Start_Study, InstantlyComplete or a step that removes one blocking limit. Every check in
 * Start_Study and InstantlyComplete that fails shows the same centre message and reopens the
 * popup, so the player sees the current limits.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class StudyIcon : Mgr
{
	[Serializable]
	private struct SUI
	{
		public Image		imgIcon;
		public Text			txtName;
		public Count_Check	pCount;
	}

	[SerializeField]
	private SUI		m_sUI;


	private Build_Info		m_pBuild;
	private TStudyData		m_pStudy;
	private int				m_nIdx;
	
	private int				m_nLV;

	public void Set_Data( Build_Info pBuild, TStudyData pStudy, int nIdx, int nLV )
	{
		m_pBuild = pBuild;
		m_pStudy = pStudy;
		m_nIdx = nIdx;

		m_nLV = nLV;

		Set_UI();
	}
	
	private void Set_UI()
	{
		// Level 0 shows the first level's data; otherwise it shows the data of the level reached,
		// so level 2 of 5 uses row 1 and the counter reads "2/5".
		TStudyDataValue	pData = (m_nLV == 0) ? m_pStudy.m_apData[m_nIdx][0] : m_pStudy.m_apData[m_nIdx][m_nLV-1];

		m_sUI.imgIcon.sprite = m_pRes.Get_Icon(EIcon.SHOP_USERSKILL, pData.shIconNo);
		m_sUI.imgIcon.SetNativeSize();
		m_sUI.txtName.text = pData.strName;

		int	nMax = m_pStudy.m_apData[m_nIdx].Length;

		m_sUI.pCount.Set_Value(new StringBuilder().AppendFormat("{0}/{1}", m_nLV, nMax).ToString());

		Color	color = Color.white;

		// Yellow marks the last level; below it the counter is white when IS_PICKUP is true and
		// red otherwise.
		if( nMax == m_nLV )
			color = Color.yellow;
		else
			color = (pData.IS_PICKUP()) ? Color.white : Color.red;
		
		m_sUI.pCount.Set_FontColor(color);
	}

	public void SelectBtn()
	{
		// The entry index is sent to the popup as an sbyte.
		m_pMsg.Set_Msg(EMsgPopup.Msg_Study_Info, 0, new object[3]{m_pBuild, m_pStudy.m_eStudyKind, (sbyte)m_nIdx},
						delegate(EMsgBtn eBtn, object objMsg) {
							if( eBtn == EMsgBtn.YES )
							{
								Start_Study();
							}
							else if( eBtn == EMsgBtn.ETC )
							{
								InstantlyComplete();
							}
							else if( eBtn == EMsgBtn.ETC_OBJ )
							{
								Study_Info_Limit_List_Item	pObj = (Study_Info_Limit_List_Item)objMsg;
								switch(pObj.m_pInfo.m_eType )
								{
									case EBuild_Study_Limit_Info.BUILD_UPGRADE:
										// After an accelerate that reports code 0, the popup is
										// reopened so its limit list is drawn again.
										m_pBuild.Build_Accelerate(1, delegate(int nCode)
											{
												if( nCode == 0 )
													SelectBtn();
											});
										break;
									
									case EBuild_Study_Limit_Info.STUDY:
										m_pBuild.Build_Study_Accelerate(1, delegate(int nCode)
											{
												if( nCode == 0 )
													SelectBtn();
											});
										break;
									
									case EBuild_Study_Limit_Info.BUILD_LIMIT:
										m_pUser.Move_Build(pObj.m_pInfo.m_pStudy.byBuildIdx);
										break;
									
									case EBuild_Study_Limit_Info.PRICE:
										m_pInter.State_Change(EInterState.Inter_ItemList, false);
										// The lacking resource picks which resource item list opens;
										// resources other than 1 to 3 open list 0.
										int		nRes = pObj.m_pInfo.m_nNo;
										if( nRes == 1 )	m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, 1);
										else if( nRes == 2 )	m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, 2);
										else if( nRes == 3)	m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, 3);
										else					m_pInter.m_tfNowInter.GetComponent<Inter_ItemList>().Set_ItemList(EItemKind.RESITEM, 0);
										break;
								}
							}
						});
	}

	//	Start - Button EventTrigger
	public void Start_Study()
	{
		int			nState = (int)m_pStudy.m_eStudyKind;
		int			nIdx = m_nIdx;
		// Reads the user's saved level at call time, not m_nLV; at or past the table length the
		// call returns with no message.
		int			nLV = m_pUser.m_abyUserStudyLv[nState][nIdx];

		// Max Level
		if( nLV >= m_pTool.m_apStudy[nState].m_apData[nIdx].Length )
			return;
		// ~Max Level

		// state & upgrade limit
		if( m_pBuild != null )
		{

			// A building in the UPGRADE or PLAY state refuses to start research.
			switch( m_pBuild.m_eState )
			{
				case EBuildState.UPGRADE:
				case EBuildState.PLAY:
					m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
					SelectBtn();
					return;
			}
		}
		// ~state & upgrade limit

		TStudyDataValue		pData = m_pTool.m_apStudy[nState].m_apData[nIdx][nLV];

		// Build LV Limit
		if( pData.byBuildLV > 0 )
		{
			// pData is the row at index nLV, the next level to reach, and its building requirement
			// applies only when byBuildLV is above 0.
			int		nLV2 = m_pUser.Get_PossessBuildLV(pData.byBuildIdx);

			if( pData.byBuildLV > nLV2 )
			{
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				SelectBtn();
				return;
			}
		}
		// ~Build LV Limit

		// Study LV Limit
		int			j;
		bool		bPass = true;

		// There are up to four preceding studies, and a level below 1 marks an empty slot; with
		// every slot empty the check passes.
		for( int i=0; i<4; ++i )
		{
			if( pData.abyPrecedeStudyLV[i] < 1 )
				continue;
			
			bPass = false;
			
			break;
		}

		if( !bPass )
		{
			// Meeting any one listed requirement is enough. With slots (study 2, level 3) and
			// (study 5, level 1), a user at level 1 in study 2 and level 2 in study 5 passes
			// through the second slot.
			for( int i=0; i<4; ++i )
			{
				j = pData.ashPrecedeStudy[i];
				int nStudyLV = pData.abyPrecedeStudyLV[i];
				
				if( nStudyLV < 1 )
					continue;
				
				if( m_pUser.m_abyUserStudyLv[nState][j] < nStudyLV )
					continue;

				
				bPass = true;
				
				break;
			}
		}
		
		if( !bPass )
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
			SelectBtn();
			return;
		}
		// ~Study LV Limit

		// Price
		for( int i=0; i<4; ++i )
		{
			// The four prices are compared index by index with the user's four stored resources.
			if( pData.alPrice[i] > m_pUser.m_alRes[i] )
			{
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				SelectBtn();
				return;
			}
		}
		// ~Price

		if( m_pBuild != null )
		{
			// Without a building nothing is started, even though every check has run.
			m_pBuild.Study_Start( m_pStudy.m_eStudyKind, m_nIdx );
		}
	}
	//	End - Button EventTrigger

	public void InstantlyComplete()
	{
		// Runs the same level, state, building and preceding-study checks as Start_Study but no
		// price check, then calls Build_Study_Accelerate on the building with 0 and no callback.
		int			nState = (int)m_pStudy.m_eStudyKind;
		int			nIdx = m_nIdx;
		int			nLV = m_pUser.m_abyUserStudyLv[nState][nIdx];

		// Max Level
		if( nLV >= m_pTool.m_apStudy[nState].m_apData[nIdx].Length )
			return;
		// ~Max Level

		// state & upgrade limit
		if( m_pBuild != null )
		{

			switch( m_pBuild.m_eState )
			{
				case EBuildState.UPGRADE:
				case EBuildState.PLAY:
				m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
				SelectBtn();
				return;
			}
		}
		// ~state & upgrade limit

		TStudyDataValue		pData = m_pTool.m_apStudy[nState].m_apData[nIdx][nLV];

		// Build LV Limit
		if( pData.byBuildLV > 0 && pData.byBuildLV > m_pUser.Get_PossessBuildLV(pData.byBuildIdx) )
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
			SelectBtn();
			return;
		}
		// ~Build LV Limit

		// Study LV Limit
		int			j;
		bool		bPass = true;

		for( int i=0; i<4; ++i )
		{
			if( pData.abyPrecedeStudyLV[i] < 1 )
				continue;
			
			bPass = false;
			
			break;
		}

		if( !bPass )
		{
			for( int i=0; i<4; ++i )
			{

				j = pData.ashPrecedeStudy[i];
				int nStudyLV = pData.abyPrecedeStudyLV[i];
				
				if( nStudyLV < 1 )
					continue;
				
				if( m_pUser.m_abyUserStudyLv[nState][j] < nStudyLV )
					continue;

				
				bPass = true;
				break;
			}
		}

		if( !bPass )
		{
			m_pMsg.Set_CenterMsg(m_pStr.Get_CenterMsg(17));
			SelectBtn();
			return;
		}

		// ~Study LV Limit

		if( m_pBuild != null )
		{
			m_pBuild.Build_Study_Accelerate( 0, m_pStudy.m_eStudyKind, m_nIdx, null );
		}
	}

}

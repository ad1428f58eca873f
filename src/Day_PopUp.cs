/*
 * Tracks a server-sent list of daily pop-up banners, remembers per user and per slot whether each
 * was checked today, and runs the action a banner asks for. Load_Data parses the list, Read_Data
 * merges it with the saved records, and Save_Data writes a record stamped with the current synced
 * date. PopUp_Action switches on the banner type to open a link, move the camera, change the
 * interface state or jump on the world map, using the building lookups further down.
 * Start_PopUp_Talk then shows matching text unless m_isTalkOn, shared with Upgrade_PopUp, was
 * cleared along the way.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Day_PopUp : MgrClass
{
	/// <summary>
	/// One entry per pop-up slot, sized to nPopUpCnt by Load_Data; slot index i is also the suffix
	/// of that slot's saved record file.
	/// </summary>
	public SDay_PopUp_Info[] sInfo;
	public int nDB = 0;
	public int nPopUpCnt = 0;
	
	/// <summary>
	/// When true, IS_No_Watch_Today reports true whatever the per-slot flags say.
	/// </summary>
	public bool m_isWatched;
	/// <summary>
	/// Set by PopUp_Action for the royal-flag world-map jump; nothing in this class clears it.
	/// </summary>
	public bool m_bPopUpEff_On;
	/// <summary>
	/// Cleared by branches that need no talk text, including inside Upgrade_PopUp, and read at the
	/// end of PopUp_Action.
	/// </summary>
	bool m_isTalkOn;

	/// <summary>
	/// Lower-case name, so Unity never calls this as Start; the flags keep their field defaults,
	/// and PopUp_Action sets m_isTalkOn itself on each call.
	/// </summary>
	void start()
	{
		m_isWatched = false;
		m_bPopUpEff_On = false;
		m_isTalkOn = true;
	}

	public void Load_Data(DataParser pData)
	{
		// Fields are read in wire order: an int32, a one-byte count, then per entry a one-byte
		// type, a 100-length string and an int64 image index; reordering breaks every later read.
		nDB = pData.ReadInt32();
		nPopUpCnt = pData.ReadInt8();
		// A count of zero gives an empty array, so Read_Data does nothing and IS_No_Watch_Today
		// returns true.
		sInfo = new SDay_PopUp_Info[nPopUpCnt];
		for (int i = 0; i < nPopUpCnt; i++)
		{
			sInfo[i].eType = (EPopUpType)pData.ReadInt8();
			sInfo[i].strURL = pData.ReadString(100);
			sInfo[i].lImgIdx = pData.ReadInt64();
			// Cleared here; Read_Data sets it only when the saved image index differs from the
			// server's.
			sInfo[i].isImgUpdate = false;
		}
		// Runs before the image-load coroutine is started, so the check and image-update flags are
		// already set when PopUpImgLoad begins.
		Read_Data();
		m_pMgr.StartCoroutine(m_pRes.PopUpImgLoad());
	}

	public void Read_Data()
	{
		for (int i = 0; i < nPopUpCnt; i++)
		{
			// An entry with image index 0 counts as checked at once, and its record is rewritten
			// with today's date.
			if (sInfo[i].lImgIdx == 0)
			{
				sInfo[i].isCheck = true;
				Save_Data(i);
				continue;
			}

			// Records are kept per user UID and slot index, so another account or a reordered list
			// reads a different file.
			byte[] pData = m_pUtil.GetData(string.Format("{0}/Checked_PopUp_{1}", m_pUser.m_lUID, i), ".bytes");
			// No saved record means the slot has never been checked for this user.
			if (pData != null)
			{
				DataParser pRead = new DataParser(pData);
				
				// These reads must follow Save_Data's write order: flag, year, month, day, type,
				// string, image index.
				sInfo[i].isCheck = pRead.ReadBoolean();
				sInfo[i].pCheckedDate = new DateTime(pRead.ReadInt32(), pRead.ReadInt32(), pRead.ReadInt32(), 0, 0, 0);
				// A record from an earlier day no longer counts, so the pop-up shows again on each
				// new day.
				if (IS_PopUp_New_Date(i))
				{
					sInfo[i].isCheck = false;
				}

				EPopUpType eType = (EPopUpType)pRead.ReadInt32();
				// Any change in type, URL or image index since the record was saved also resets
				// the check.
				if (eType != sInfo[i].eType)
				{
					sInfo[i].isCheck = false;
				}
				string strURL = pRead.ReadString(100);
				if (strURL != sInfo[i].strURL)
				{
					sInfo[i].isCheck = false;
				}
				long lIdx = pRead.ReadInt64();
				if (lIdx != sInfo[i].lImgIdx)
				{
					sInfo[i].isCheck = false;
					// Only an image change asks for the banner image to be refreshed.
					sInfo[i].isImgUpdate = true;
				}
			}
			else
			{
				sInfo[i].isCheck = false;
			}
		}
	}

	public void Save_Data(int nIdx)
	{
		// The record is 125 bytes if the flag takes one byte and the string a fixed 100-byte
		// field: 1 + four int32 values (16) + 100 + one int64 (8) = 125.
		int nLenth = 125;
		byte[] pBuff = new byte[nLenth];
		DataParser pWrite = new DataParser(pBuff);

		int nY; int nM; int nD; int nH; int nMin; int nS;
		// The date comes from synced time; hour, minute and second are dropped so only the
		// calendar day is stored.
		m_pUtil.GetToDay(m_pUtil.GetCurTime_Sync(), out nY, out nM, out nD, out nH, out nMin, out nS);
		// Kept in memory too, so IS_PopUp_New_Date works without rereading the file.
		sInfo[nIdx].pCheckedDate = new DateTime(nY, nM, nD, 0, 0, 0);

		// Writes whatever isCheck holds now, so callers set it before calling, as Read_Data does
		// for image index 0.
		pWrite.WriteBoolean(sInfo[nIdx].isCheck);
		pWrite.WriteInt32(nY);
		pWrite.WriteInt32(nM);
		pWrite.WriteInt32(nD);
		pWrite.WriteInt32((int)sInfo[nIdx].eType);
		pWrite.WriteString(sInfo[nIdx].strURL, 100);
		pWrite.WriteInt64(sInfo[nIdx].lImgIdx);

		m_pUtil.SaveData(string.Format("{0}/Checked_PopUp_{1}", m_pUser.m_lUID, nIdx), ".bytes", pBuff);
	}

	/// <summary>
	/// True when m_isWatched is set or no slot is unchecked; a single unchecked slot makes it
	/// false.
	/// </summary>
	public bool IS_No_Watch_Today()
	{
		if (m_isWatched)
		{
			return true;
		}

		for (int i = 0; i < nPopUpCnt; i++)
		{
			if (sInfo[i].isCheck == false)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Compares the stored day, month and year with today's from synced time; any difference counts
	/// as new. Example: stored day-of-month 5 and today 6 returns true at the first test, and the
	/// same day number in another month is caught by the second.
	/// </summary>
	public bool IS_PopUp_New_Date(int nIdx)
	{
		int nY; int nM; int nD; int nH; int nMin; int nS;
		m_pUtil.GetToDay(m_pUtil.GetCurTime_Sync(), out nY, out nM, out nD, out nH, out nMin, out nS);
		if (sInfo[nIdx].pCheckedDate.Day != nD)
		{
			return true;
		}
		if (sInfo[nIdx].pCheckedDate.Month != nM)
		{
			return true;
		}
		if (sInfo[nIdx].pCheckedDate.Year != nY)
		{
			return true;
		}
		return false;
	}

	public void PopUp_Action(int nIdx, int nCurPage)
	{
		// The type comes from slot nCurPage, while the LINK case reads its URL from slot nIdx.
		EPopUpType eType = sInfo[nCurPage].eType;
		// Reset on each call; branches below and Upgrade_PopUp may clear it before
		// Start_PopUp_Talk reads it.
		m_isTalkOn = true;
		switch (eType)
		{
			case EPopUpType.NONE:
				// Returns before Start_PopUp_Talk, so no text is shown.
				return;
			case EPopUpType.LINK:
				string url = sInfo[nIdx].strURL;
				Application.OpenURL(url);
				// Opening an external link shows no talk.
				m_isTalkOn = false;
				break;
			case EPopUpType.UP_MAIN:
			case EPopUpType.UP_TROOP_ARMY_UP:
			case EPopUpType.UP_SHIELD_RES:
			case EPopUpType.UP_BARRACKS:
			case EPopUpType.UP_STUDY:
			case EPopUpType.UP_GUILD_SUPPORT:
				// These six types map to a building id one below their numeric value;
				// Start_PopUp_Talk uses the same offset, so both must change together.
				Upgrade_PopUp((int)eType - 1, nCurPage);
				break;
			case EPopUpType.UP_CURE_INJURY:
			case EPopUpType.UP_GATHER_ARMY:
			case EPopUpType.UP_GEN_MANAGE:
			case EPopUpType.UP_GEN_TRADE:
			case EPopUpType.UP_TR_MANAGE:
			case EPopUpType.UP_CASTLE_GATE:
			case EPopUpType.UP_SCOUT_TOWER:
			case EPopUpType.UP_PRODUCT_FOOD:
			case EPopUpType.UP_PRODUCT_WOOD:
			case EPopUpType.UP_PRODUCT_STONE:
			case EPopUpType.UP_PRODUCT_IRON:
			case EPopUpType.UP_FIRSTAID_FIEF:
			case EPopUpType.UP_TRANING_ARMY:
				// These types use their numeric value as the building id directly.
				Upgrade_PopUp((int)eType, nCurPage);
				break;
			case EPopUpType.GO_PORT:
				// Get_BuildTileIdx_Upgrade returns a port tile even when every port is at level
				// 30.
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(Get_BuildTileIdx_Upgrade((int)EBuildName.PORT), true);
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_PopUpEff(2);
				break;
			case EPopUpType.GO_PORT_BUY:
			case EPopUpType.GO_PORT_SELL:
				m_pInter.State_Change(EInterState.Inter_Port_Shop);
				// Both shop types share one state; the offset turns the type into the list index
				// given to ChangeList.
				m_pInter.m_tfNowInter.GetComponent<Inter_Port_Shop>().ChangeList((int)eType - 22);
				break;
			case EPopUpType.GO_BARRACKS_MAKE_ARMY:
				// Get_Barracks_Tile rebuilds and sorts its list on each call, and this branch
				// calls it up to three times.
				if (Get_Barracks_Tile() != null)
				{
					m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(Get_Barracks_Tile().m_pBuild.m_nTileIdx, true);
					// A barracks at level 30 gets effect 2, any other level effect 3.
					if (Get_Barracks_Tile().m_pBuild.m_nLV == 30)
					{
						m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_PopUpEff(2);
					}
					else
					{
						m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_PopUpEff(3);
					}
				}
				else
				{
					// No idle barracks: nothing happens and no talk is shown.
					m_isTalkOn = false;
				}
				break;
			case EPopUpType.GO_BARRACKS_MAKE_ARMY_NEAR:
			case EPopUpType.GO_BARRACKS_MAKE_ARMY_CAVALRY:
			case EPopUpType.GO_BARRACKS_MAKE_ARMY_ARCHER:
			case EPopUpType.GO_BARRACKS_MAKE_ARMY_WIZARD:
				if (Get_Barracks_Tile() != null)
				{
					m_pInter.State_Change(EInterState.Inter_Make_Army);
					m_pInter.m_tfNowInter.GetComponent<Inter_Make_Army>().Set_Tile(Get_Barracks_Tile());
					// The two offsets, one apart, turn the type into the army index for
					// Select_Army and the effect index for SetPopUpEff.
					m_pInter.m_tfNowInter.GetComponent<Inter_Make_Army>().Select_Army((int)eType - 24);
					m_pInter.m_tfNowInter.GetComponent<Inter_Make_Army>().SetPopUpEff((int)eType - 25);
				}
				else
				{
					m_isTalkOn = false;
				}
				break;
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT:
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(Get_BuildTileIdx_Upgrade((int)EBuildName.AFFAIRS_BUILD), true);
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_PopUpEff(1);
				break;
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW:
				m_pInter.State_Change(EInterState.Inter_Event_List);
				break;
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_RECRUIT_POINT:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_UPGRADE_POINT:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_MON_ATK_POINT:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_GATHER_POINT:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_KILL_POINT:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_GATHER_10PER:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_HWANG_REBEL:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_EMPEROR_REBEL:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_SHAKE:
			case EPopUpType.GO_AFFAIRS_BUILD_EVENT_NOW_BOSS_MONSTER:
				m_pInter.State_Change(EInterState.Inter_Event_List);
				m_pInter.m_tfNowInter.GetComponent<Inter_Event_List>().Set_FrontEventIdx(eType);
				break;
			case EPopUpType.GO_GUILD_GIVE:
				m_pInter.State_Change(EInterState.Inter_Guild);
				// Switches to the guild screen first, then places a touch effect on the
				// donate-check marker of that new screen.
				m_pQAction.StartTouchEFf(m_pInter.m_tfNowInter.GetComponent<Inter_Guild>().atfTutoEff[(int)EGuild.STATE.DONATE_CHECK].position, Vector3.one);
				break;
			case EPopUpType.GO_GUILD_HELP:
				m_pInter.State_Change(EInterState.Inter_Guild);
				m_pQAction.StartTouchEFf(m_pInter.m_tfNowInter.GetComponent<Inter_Guild>().atfTutoEff[(int)EGuild.STATE.HELP_UPGRADE].position, Vector3.one);
				break;
			case EPopUpType.GO_PRODUCT_RES:
			case EPopUpType.GO_ATK_MONSTER:
			case EPopUpType.GO_ATK_USER:
				// Centres the world view on the user's tile using position plus one times tile
				// size; for example tile (10, 20) gives (11 × tile width, 21 × tile height).
				m_pMgr.Set_WorldView(m_pUser.m_shServerNo, (m_pUser.m_nPosX + 1) * m_pMgr.m_nTileW, (m_pUser.m_nPosY + 1) * m_pMgr.m_nTileH);
				break;
			case EPopUpType.GO_SIEGE_MAIN:
				// Without m_bAtkCastleApply the method returns before any talk.
				if (m_pMgr.m_bAtkCastleApply)
				{
					m_pMgr.Set_WorldView(m_pUser.m_shServerNo, 600f * m_pMgr.m_nTileW, 600f * m_pMgr.m_nTileH);
				}
				else
				{
					return;
				}
				break;
			case EPopUpType.GO_ROYAL_FLAG_EMPEROR_GIFT:
				if (m_pMgr.m_bAtkCastleApply)
				{
					m_pMgr.Set_WorldView(m_pUser.m_shServerNo, 599f * m_pMgr.m_nTileW, 597f * m_pMgr.m_nTileH);
					// Also selects the object at the same tile pair used for the view.
					m_pMgr.m_pWorldAutoSelect.Set_Select_Obj(599, 597);
					m_bPopUpEff_On = true;
				}
				else
				{
					return;
				}
				break;
			default:
				// Unlisted types do nothing and show no talk.
				m_isTalkOn = false;
				break;
		}

		// Passes the field, not a local, so changes made inside Upgrade_PopUp take effect.
		Start_PopUp_Talk(eType, m_isTalkOn);
	}

	/// <summary>
	/// World-map types hand the talk to the manager and skip Start_Talk. Upgrade types add the
	/// building's info line, mapping the pop-up type to its building id as PopUp_Action does.
	/// </summary>
	void Start_PopUp_Talk(EPopUpType ePopUpType, bool isTalkOn)
	{
		if (isTalkOn == false)
		{
			return;
		}

		string strTalk = string.Empty;

		switch (ePopUpType)
		{
			// 업그레이드 안내
			case EPopUpType.UP_MAIN:
			case EPopUpType.UP_TROOP_ARMY_UP:
			case EPopUpType.UP_SHIELD_RES:
			case EPopUpType.UP_BARRACKS:
			case EPopUpType.UP_STUDY:
			case EPopUpType.UP_GUILD_SUPPORT:
				// Language is the app's when there is no user or the UID is not positive,
				// otherwise the user's own; every branch repeats this choice.
				strTalk = m_pTool.Get_PopUpString((m_pUser == null) ? m_pApp.m_nLanguageNo : (m_pUser.m_lUID > 0) ? m_pUser.m_nLanguage : m_pApp.m_nLanguageNo, ePopUpType);
				strTalk += "\n" + Get_BuildInfo((EBuildName)((int)ePopUpType - 1));
				break;

			case EPopUpType.UP_CURE_INJURY:
			case EPopUpType.UP_GATHER_ARMY:
			case EPopUpType.UP_GEN_MANAGE:
			case EPopUpType.UP_GEN_TRADE:
			case EPopUpType.UP_TR_MANAGE:
			case EPopUpType.UP_CASTLE_GATE:
			case EPopUpType.UP_SCOUT_TOWER:
			case EPopUpType.UP_PRODUCT_FOOD:
			case EPopUpType.UP_PRODUCT_WOOD:
			case EPopUpType.UP_PRODUCT_STONE:
			case EPopUpType.UP_PRODUCT_IRON:
			case EPopUpType.UP_FIRSTAID_FIEF:
			case EPopUpType.UP_TRANING_ARMY:
				strTalk = m_pTool.Get_PopUpString((m_pUser == null) ? m_pApp.m_nLanguageNo : (m_pUser.m_lUID > 0) ? m_pUser.m_nLanguage : m_pApp.m_nLanguageNo, ePopUpType);
				strTalk += "\n" + Get_BuildInfo((EBuildName)ePopUpType);
				break;

			case EPopUpType.GO_PRODUCT_RES:
			case EPopUpType.GO_ATK_MONSTER:
			case EPopUpType.GO_ATK_USER:
			case EPopUpType.GO_SIEGE_MAIN:
			case EPopUpType.GO_ROYAL_FLAG_EMPEROR_GIFT:
				m_pMgr.Set_PopUp_Talk_WorldMap(ePopUpType);
				return;

			default:
				strTalk = m_pTool.Get_PopUpString((m_pUser == null) ? m_pApp.m_nLanguageNo : (m_pUser.m_lUID > 0) ? m_pUser.m_nLanguage : m_pApp.m_nLanguageNo, ePopUpType);
				break;
		}

		m_pMsg.Start_Talk(strTalk);
	}

	/// <summary>
	/// Points the player at the building to upgrade. If it is not built, Move_Build is called; if
	/// all are at max level, the camera pans to one of them with no effect; otherwise it pans to
	/// the chosen tile and shows the effect from Get_PopUpEff_Pos. Both of the first two cases
	/// clear m_isTalkOn, so talk only follows the default case.
	/// </summary>
	void Upgrade_PopUp(int nBuildName, int nIdx)
	{
		int nTileIdx = Get_BuildTileIdx_Upgrade(nBuildName);

		int nEffPos = 0;

		switch (nTileIdx)
		{
			case -2: // 미 건설
				m_pUser.Move_Build(nBuildName);
				m_isTalkOn = false;
				break;

			case -1: // MAX
				nTileIdx = Get_BuildTileIdx_LvMax(nBuildName);
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(nTileIdx, true);
				m_isTalkOn = false;
				break;

			default:
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Move_Cam_Build(nTileIdx, true);
				nEffPos = Get_PopUpEff_Pos(nBuildName);
				m_pInter.m_tfNowInter.GetComponent<Inter_Base>().Set_PopUpEff(nEffPos);
				break;
		}
	}
	/// <summary>
	/// Indexes m_apBuild by the building id's numeric value.
	/// </summary>
	string Get_BuildInfo(EBuildName nBuildName)
	{
		return m_pTool.m_apBuild[(int)nBuildName].strInfo;
	}
	/// <summary>
	/// Returns -2 when the user has no building with this id and -1 when all are at level 30,
	/// except port and affairs building, which still return a tile. Otherwise it returns the tile
	/// of the highest-level one below 30. Example: levels 12, 30, 25 sort to 12, 25, 30, and the
	/// backward scan skips 30 and returns the level-25 tile.
	/// </summary>
	int Get_BuildTileIdx_Upgrade(int nBuildName)
	{
		List<Build_Info> pList = new List<Build_Info>();
		int nMaxLVCount = 0;

		for (int idx = m_pUser.m_listBuild.Count - 1; idx > -1; idx--)
		{
			Build_Info pBuild = m_pUser.m_listBuild[idx];
			// Buildings are matched by m_lImgIdx equal to the building id.
			if (pBuild.m_lImgIdx == nBuildName)
			{
				pList.Add(pBuild);
				if (pBuild.m_nLV == 30)
				{
					nMaxLVCount++;
				}
			}
		}

		if (pList.Count == 0)
		{
			return -2;
		}
		if (pList.Count == nMaxLVCount)
		{
			if ((nBuildName == (int)EBuildName.PORT) || (nBuildName == (int)EBuildName.AFFAIRS_BUILD))
			{
				// The reverse scan filled pList from the end of m_listBuild, so this is the last
				// listed one.
				return pList[0].m_nTileIdx;
			}
			return -1;
		}

		// Ascending by level, so the backward loop below sees the highest level first.
		pList.Sort(CompareTo_Buildinfo);

		for (int idx = pList.Count - 1; idx > -1; idx--)
		{
			if (pList[idx].m_nLV < 30)
			{
				return pList[idx].m_nTileIdx;
			}
		}

		return -3;
	}

	/// <summary>
	/// Tile of the last listed building with this id, or -1 when there is none.
	/// </summary>
	int Get_BuildTileIdx_LvMax(int nBuildName)
	{
		List<Build_Info> pList = new List<Build_Info>();

		for (int idx = m_pUser.m_listBuild.Count - 1; idx > -1; idx--)
		{
			Build_Info pBuild = m_pUser.m_listBuild[idx];
			if (pBuild.m_lImgIdx == nBuildName)
			{
				return pBuild.m_nTileIdx;
			}
		}

		return -1;
	}

	/// <summary>
	/// Compares levels only, so buildings of equal level end up in no defined order after
	/// List.Sort.
	/// </summary>
	int CompareTo_Buildinfo(Build_Info pBefor, Build_Info pNext)
	{
		return pBefor.m_nLV.CompareTo(pNext.m_nLV);
	}

	/// <summary>
	/// Maps a building id to the effect position for Set_PopUpEff: 1 or 2 for the listed buildings,
	/// -1 for any other.
	/// </summary>
	int Get_PopUpEff_Pos(int nBuildName)
	{
		switch (nBuildName)
		{
			case (int)EBuildName.MAIN:
			case (int)EBuildName.STUDY_BUILD:
			case (int)EBuildName.EMBASSY:
			case (int)EBuildName.HOSPITAL:
			case (int)EBuildName.GATHER_ARMY:
			case (int)EBuildName.GEN_MANAGE:
			case (int)EBuildName.GEN_TRADE:
			case (int)EBuildName.TR_MANAGE:
			case (int)EBuildName.CASTLE_GATE:
			case (int)EBuildName.SCOUT_TOWER:
				return 1;
			case (int)EBuildName.WAR_SQUARE:
			case (int)EBuildName.WAREHOUSE:
			case (int)EBuildName.BARRACKS:
			case (int)EBuildName.PRODUCT_FOOD:
			case (int)EBuildName.PRODUCT_WOOD:
			case (int)EBuildName.PRODUCT_STONE:
			case (int)EBuildName.PRODUCT_IRON:
			case (int)EBuildName.FIRSTAID_FIEF:
			case (int)EBuildName.TRANING_ARMY:
				return 2;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Returns the tile of the highest-level barracks in IDLE state, or null when the user has no
	/// idle barracks or none at all.
	/// </summary>
	TileInfo Get_Barracks_Tile()
	{
		List<Build_Info> pList = new List<Build_Info>();

		for (int idx = m_pUser.m_listBuild.Count - 1; idx > -1; idx--)
		{
			Build_Info pBuild = m_pUser.m_listBuild[idx];
			if (pBuild.m_lImgIdx == (long)EBuildName.BARRACKS)
			{
				pList.Add(pBuild);
			}
		}

		pList.Sort(CompareTo_Buildinfo);

		for (int idx = pList.Count - 1; idx > -1; idx--)
		{
			if (pList[idx].m_eState == EBuildState.IDLE)
			{
				return pList[idx].m_pTile;
			}
		}

		return null;
	}

	/// <summary>
	/// Per-slot state: the server fields (type, URL, image index), the check flag and date merged
	/// from the saved record, and a banner sprite that this class never sets.
	/// </summary>
	public struct SDay_PopUp_Info
	{
		public bool isCheck;
		public DateTime pCheckedDate;

		public EPopUpType eType;
		public string strURL;
		public long lImgIdx;
		public Sprite sprBanner;
		public bool isImgUpdate;
	}

}

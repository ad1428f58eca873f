/*
 * Groups small client data classes built on MgrClass. Castle_Def tracks castle wall damage as a
 * deficit below a maximum. Check_Time, polled each frame, grows the deficit while the fire end
 * time is pending and shrinks it otherwise, and the displayed value is the maximum minus the
 * deficit. Char_BasicInfo keeps a character's identity and tile for hit tests. Chat_User and
 * Chat_Data parse chat packets and turn them into display text and sender names, chosen by whether
 * the message came from all or guild chat and by its type code.
 */
using System.Text;
using UnityEngine;

public class Castle_Def : MgrClass
{
	/// <summary>
	/// Damage subtracted from m_dDefMaxValue. Calc_DefValue keeps it at 0 or above, while LoadData
	/// assigns it directly.
	/// </summary>
	public double m_dDefMinues;
	public double m_dDefMaxValue = 1;
	public Sync_Time m_pFireSTime;
	public Sync_Time m_pFireETime;

	/// <summary>
	/// The start time is built with true and the end time with false; Init sets both to the current
	/// synced time.
	/// </summary>
	public Castle_Def()
	{
		m_pFireSTime = new Sync_Time(true);
		m_pFireETime = new Sync_Time(false);
		Init();
	}

	void Init()
	{
		m_dDefMinues = 0;
		m_dDefMaxValue = 1;
		m_pFireSTime.Set_Time((int)m_pUtil.GetCurTime_Sync());
		m_pFireETime.Set_Time((int)m_pUtil.GetCurTime_Sync());
	}

	public void LoadData(DataParser pData)
	{
		// Reads four ints in this order: deficit, maximum, fire start time and fire end time.
		m_dDefMinues = pData.ReadInt32();
		m_dDefMaxValue = pData.ReadInt32();
		int nTime = pData.ReadInt32();
		m_pFireSTime.Set_Time(nTime);
		nTime = pData.ReadInt32();
		m_pFireETime.Set_Time(nTime);
	}

	public void ResetMaxValue()
	{
		m_dDefMaxValue = Get_MaxDefValue();
	}

	/// <summary>
	/// Adds the BAM_DAMPER value of the first CASTLE building found from the end of the list, then
	/// the fire_castle study bonus: the percent part on that base first, then the flat part.
	/// Example: base 1000, percent 500, PER_DENO 10000, flat 50 gives 1000 + 50 + 50 = 1100.
	/// Without a castle, only the flat bonus remains.
	/// </summary>
	int Get_MaxDefValue()
	{
		int nValue = 0;
		for (int i = m_pUser.m_listBuild.Count - 1; i > -1; i--)
		{
			if (m_pUser.m_listBuild[i].m_lImgIdx == (int)GameDefine.DEF_BUILDING_INDEX.CASTLE)
			{
				nValue += m_pUser.m_listBuild[i].m_pTNValue.anValue[(int)GameDefine.EBNV.BAM_DAMPER];
				break;
			}
		}

		// 효과 연구
		nValue += (nValue * m_pUser.m_anStudyValue_Per[(int)GameDefine.PE.fire_castle]) / (int)GameDefine.PER_DENO;
		nValue += m_pUser.m_anStudyValue[(int)GameDefine.PE.fire_castle];

		return nValue;
	}

	/// <summary>
	/// Fire takes priority: while Get_Time(true) on the fire end time is positive, the state is
	/// FIRE even if damage exists. Otherwise any deficit means CURE, and no deficit means NONE.
	/// </summary>
	public int Get_State()
	{
		if (m_pFireETime.Get_Time(true) > 0)
			return (int)GameDefine.EREBUILD.FIRE;
		else if (m_dDefMinues > 0)
			return (int)GameDefine.EREBUILD.CURE;

		return (int)GameDefine.EREBUILD.NONE;
	}

	/// <summary>
	/// A positive argument reduces the deficit and a negative one increases it. The result is
	/// floored at 0.
	/// </summary>
	public void Calc_DefValue(double nAddValue)
	{
		m_dDefMinues -= nAddValue;
		if (m_dDefMinues < 0)
			m_dDefMinues = 0;
	}

	/// <summary>
	/// Fire passes a negative amount so the deficit grows, and repair passes a positive amount so
	/// it shrinks. Example: a fire value of 3600 gives 1 per second, so a 0.5 s frame adds 0.5 to
	/// the deficit.
	/// </summary>
	public void	Check_Time()
	{
		switch (Get_State())
		{
		case (int)GameDefine.EREBUILD.FIRE:
			{
				Calc_DefValue(-(Get_Fire_Value() * Time.deltaTime));
				break;
			}

		case (int)GameDefine.EREBUILD.CURE:
			{
				Calc_DefValue(Get_Cure_Value() * Time.deltaTime);
				break;
			}
		}
	}

	/// <summary>
	/// The table value is divided by 3600 to get a per-second rate that Check_Time multiplies by
	/// Time.deltaTime.
	/// </summary>
	public float Get_Fire_Value()
	{
		int nFireValue = (int)m_pTool.m_alEtcValue[(int)GameDefine.ET.FIRE_CASTLE];        // 성화방치 데미지
		return nFireValue / 3600f;
	}

	public float Get_Cure_Value()
	{
		int nCureValue = (int)m_pTool.m_alEtcValue[(int)GameDefine.ET.CURE_CASTLE];        // 성벽수리
		return nCureValue / 3600f;
	}

	/// <summary>
	/// Truncates toward zero: maximum 1000 and deficit 250.7 give 749.
	/// </summary>
	public int Get_DefValue()
	{
		return (int)(m_dDefMaxValue - m_dDefMinues);
	}

	public int Get_CureCash()
	{
		return (int)m_pTool.m_alEtcValue[(int)GameDefine.ET.CURE_CASTLE_CASH];
	}

	public int Get_FireCash()
	{
		return (int)m_pTool.m_alEtcValue[(int)GameDefine.ET.FIRE_CASTLE_CASH];
	}

	/// <summary>
	/// Fire duration as the difference of the two m_nTime values.
	/// </summary>
	public int Get_MaxTime()
	{
		return m_pFireETime.m_nTime - m_pFireSTime.m_nTime;
	}
}
public class Char_BasicInfo : MgrClass
{
	public long m_lUID;
	public long m_lImgIdx;
	public ECharType m_eType;
	public string m_strName;
	public int m_nLV;
	public int m_nBuildLV;
	public int m_nPosX;
	public int m_nPosY;

	public Char_BasicInfo()
	{
	}

	public void BasicInfo_Init(ECharType eType)
	{
		m_lUID = 0;
		m_eType = eType;
		m_strName = string.Empty;
		m_nLV = 0;
		m_nBuildLV = 0;
		m_nPosX = m_nPosY = 0;
	}

	/// <summary>
	/// The box is inclusive from the position to the position plus UNIT_SLOT_TILE_AMOUNT on each
	/// axis, so it spans that amount plus one tile. For example, an amount of 2 at (10,10) accepts
	/// x from 10 to 12. Animals never match.
	/// </summary>
	public bool Check_SelectTile(int nX, int nY)
	{
		int nWidth = (int)GameDefine.UNIT_SLOT_TILE_AMOUNT;
		int nHeight = (int)GameDefine.UNIT_SLOT_TILE_AMOUNT;
		switch (m_eType)
		{
		case ECharType.ANIMAL:
			return false;
		}

		if (nX >= m_nPosX && nX <= (m_nPosX + nWidth) &&
			nY >= m_nPosY && nY <= (m_nPosY + nHeight))
		{
			return true;
		}

		return false;
	}
}
public class Chat_User : MgrClass
{
	public long m_lUID;
	public string m_strName;
	public string m_strTag;

	/// <summary>
	/// The UID is read as a 32-bit value although the field is long, followed by name and tag at
	/// fixed lengths. This order must match the packet.
	/// </summary>
	public Chat_User(DataParser pData)
	{
		m_lUID = pData.ReadInt32();
		m_strName = pData.ReadString((int)GameDefine.MAX_CHR_NAME_LENGTH);
		m_strTag = pData.ReadString((int)GameDefine.MAX_TAG_LENGTH);
	}
}

public class Chat_Data : MgrClass
{
	public EChattingPos m_ePos;		// 전체채팅인지 길드채팅인지 판별
	public int m_nIdx;
	public int m_nType;				// Notice, Normal
	/// <summary>
	/// Fixed at CHAT_PARAM_SIZE entries, and each load replaces every one with a freshly parsed
	/// user.
	/// </summary>
	public Chat_User[] m_apUser = new Chat_User[(int)GameDefine.CHAT_PARAM_SIZE];		// 채팅 데이터 이름 최대 2개
	/// <summary>
	/// Also carries the guild member grade for promotion and demotion messages; Get_Msg casts it to
	/// EGuildMemberGrade.
	/// </summary>
	public long m_lPostUID;			// 다른 유저일경우 UID 값, 공지일 경우 0, EGuildChatType 값을 이곳에 넣는다.
	public string m_strMsg;			// 메시지
	public string m_strMsgTranslate;	// 번역된 메시지
	public Sync_Time m_pTime = new Sync_Time(true);

	public Chat_Data() {}

	/// <summary>
	/// Load_AllChat and Load_GuildChat read identical layouts and differ only in m_ePos. That field
	/// later selects the text rules in Get_Msg and Get_Name.
	/// </summary>
	public void	Load_AllChat(DataParser pData)
	{
		m_ePos = EChattingPos.ALL;
		m_nIdx = pData.ReadInt32();
		m_nType = pData.ReadInt8();
		for (int i = 0; i < (int)GameDefine.CHAT_PARAM_SIZE; ++i)
		{
			m_apUser[i] = new Chat_User(pData);
		}
		m_lPostUID = pData.ReadInt64();
		m_strMsg = pData.ReadInfoString();
		int nTime = pData.ReadInt32();
		m_pTime.Set_Time(nTime);
		m_strMsgTranslate = pData.ReadInfoString();
	}

	public void	Load_GuildChat(DataParser pData)
	{
		m_ePos = EChattingPos.GUILD;
		m_nIdx = pData.ReadInt32();
		m_nType = pData.ReadInt8();
		for (int i = 0; i < (int)GameDefine.CHAT_PARAM_SIZE; ++i)
		{
			m_apUser[i] = new Chat_User(pData);
		}
		m_lPostUID = pData.ReadInt64();
		m_strMsg = pData.ReadInfoString();
		int nTime = pData.ReadInt32();
		m_pTime.Set_Time(nTime);
		m_strMsgTranslate = pData.ReadInfoString();	
	}

	/// <summary>
	/// Type 0 is never translatable, in either chat. Every other type in ALL or GUILD is
	/// translatable, and any other position is not.
	/// </summary>
	public bool IS_Translate()
	{
		switch (m_ePos)
		{
		case EChattingPos.ALL:
			{
				switch (m_nType)
				{
				case 0:
					return false;
				}
			}
			return true;

		case EChattingPos.GUILD:
			{
				switch (m_nType)
				{
				case 0:
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chooses text by position and type. For scout and battle results, a PARAM1 UID of 0 means
	/// PARAM1's name holds a building table index, whose table name is shown; otherwise the user's
	/// name is shown. A non-empty tag is prefixed in brackets. Unmatched ALL types go to
	/// Get_Chat_All_String, and unmatched GUILD types fall through to the raw message.
	/// </summary>
	public string Get_Msg()
	{
		switch (m_ePos)
		{
		case EChattingPos.ALL:
			{
				string strGuild = m_pStr.Get_Chat_Guild_String((EGuildChatType)m_nType, m_strMsg);
				switch ((EGuildChatType)m_nType)
				{
				case EGuildChatType.SCOUT:
					{
						string strName;
						if (m_apUser[(int)EChatParam.PARAM1].m_lUID == 0)
						{
							// int.Parse throws on non-numeric text, so when the UID is 0 the name
							// field must contain an index.
							int nLandMarkIndex = int.Parse(m_apUser[(int)EChatParam.PARAM1].m_strName);
							if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
								strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_pTool.m_apBuild[nLandMarkIndex].strName).ToString();
							else
								strName = m_pTool.m_apBuild[nLandMarkIndex].strName;
							return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(710), strName)).ToString();
						}

						if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
							strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_apUser[(int)EChatParam.PARAM1].m_strName).ToString();

						else
							strName = m_apUser[(int)EChatParam.PARAM1].m_strName;

						return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(709), strName)).ToString();
					}

				case EGuildChatType.ATK_VICTORY:
				case EGuildChatType.ATK_LOSE:
				case EGuildChatType.DEF_VICTORY:
				case EGuildChatType.DEF_LOSE:
					{
						string strName;
						if (m_apUser[(int)EChatParam.PARAM1].m_lUID == 0)
						{
							int nLandMarkIndex = int.Parse(m_apUser[(int)EChatParam.PARAM1].m_strName);
							if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
								strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_pTool.m_apBuild[nLandMarkIndex].strName).ToString();
							else
								strName = m_pTool.m_apBuild[nLandMarkIndex].strName;
							return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(708), strName)).ToString();
						}

						if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
							strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_apUser[(int)EChatParam.PARAM1].m_strName).ToString();

						else
							strName = m_apUser[(int)EChatParam.PARAM1].m_strName;

						return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(707), strName)).ToString();
					}

				default:
					return m_pStr.Get_Chat_All_String(this);
				}
			}

		case EChattingPos.GUILD:
			{
				string strGuild = m_pStr.Get_Chat_Guild_String((EGuildChatType)m_nType, m_strMsg);
				switch ((EGuildChatType)m_nType)
				{
				case EGuildChatType.JOIN:	// 길드%1님이 길드에 가입하였습니다.
				case EGuildChatType.QUIT:	// 길드%1님이 길드에서 탈퇴하였습니다.
				case EGuildChatType.EXPLORE: // 길드 %1님이…‘사기습격’ 스킬 사용으로 인하여 10초동안 추방되었습니다
					// Here strGuild itself is the format string, so its placeholders must match
					// the number of arguments given.
					return new StringBuilder().AppendFormat(strGuild, m_apUser[(int)EChatParam.PARAM0].m_strName).ToString();

				case EGuildChatType.KICKOUT:	// 길드%1님이 길드%2님을 추방하였습니다.
					return new StringBuilder().AppendFormat(strGuild, m_apUser[(int)EChatParam.PARAM0].m_strName, m_apUser[(int)EChatParam.PARAM1].m_strName).ToString();

				case EGuildChatType.PROMOTE:	// 길드%1님이 길드%2님을 %3으로 승급시켰습니다.
				case EGuildChatType.DEMOTE:		// 길드%1님이 길드%2님을 %3으로 강등시켰습니다.
					return new StringBuilder().AppendFormat(strGuild, m_apUser[(int)EChatParam.PARAM0].m_strName, m_apUser[(int)EChatParam.PARAM1].m_strName, m_pStr.Get_GuildGradeName((EGuildMemberGrade)m_lPostUID)).ToString();

				case EGuildChatType.CHANGE_LEADER:		// 길드%1님이 길드마스터가 되었습니다.
				case EGuildChatType.CHANGE_LEADER_AUTO:	// 길드%1님이 미접속 길드마스터로 인하여 자동으로 길드마스터가 되었습니다.
					{
						string strName;
						if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
							strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_apUser[(int)EChatParam.PARAM1].m_strName).ToString();

						else
							strName = m_apUser[(int)EChatParam.PARAM1].m_strName;

						
						return new StringBuilder().AppendFormat(strGuild, strName).ToString();
					}

				case EGuildChatType.SCOUT:	// 길드%1님이 수색에 성공하였습니다.
					{
						string strName;
						if (m_apUser[(int)EChatParam.PARAM1].m_lUID == 0)
						{
							int nLandMarkIndex = int.Parse(m_apUser[(int)EChatParam.PARAM1].m_strName);
							if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
								strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_pTool.m_apBuild[nLandMarkIndex].strName).ToString();
							else
								strName = m_pTool.m_apBuild[nLandMarkIndex].strName;
							return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(710), strName)).ToString();
						}

						if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
							strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_apUser[(int)EChatParam.PARAM1].m_strName).ToString();

						else
							strName = m_apUser[(int)EChatParam.PARAM1].m_strName;

						return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(709), strName)).ToString();
					}

				case EGuildChatType.BUILD:	// 길드 건축물 %1이 %2에 지어졌다.
					// PARAM1's UID is used directly as the building table index.
					return new StringBuilder().AppendFormat(strGuild, m_apUser[(int)EChatParam.PARAM0].m_strName, m_pTool.m_apBuild[m_apUser[(int)EChatParam.PARAM1].m_lUID].strName).ToString();

				case EGuildChatType.ATK_VICTORY:
				case EGuildChatType.ATK_LOSE:
				case EGuildChatType.DEF_VICTORY:
				case EGuildChatType.DEF_LOSE:
					{
						string strName;
						if (m_apUser[(int)EChatParam.PARAM1].m_lUID == 0)
						{
							int nLandMarkIndex = int.Parse(m_apUser[(int)EChatParam.PARAM1].m_strName);
							if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
								strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_pTool.m_apBuild[nLandMarkIndex].strName).ToString();
							else
								strName = m_pTool.m_apBuild[nLandMarkIndex].strName;
							return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(708), strName)).ToString();
						}

						if (m_apUser[(int)EChatParam.PARAM1].m_strTag.Length > 0)
							strName = new StringBuilder().AppendFormat("[{0}]{1}", m_apUser[(int)EChatParam.PARAM1].m_strTag, m_apUser[(int)EChatParam.PARAM1].m_strName).ToString();

						else
							strName = m_apUser[(int)EChatParam.PARAM1].m_strName;

						return new StringBuilder().AppendFormat("{0} {1}", strGuild, string.Format(m_pStr.Get_InterMsg(707), strName)).ToString();
					}
				}
			}
			break;
		}
		return m_strMsg;
	}

	/// <summary>
	/// Guild system events show "SYSTEM" as the sender. Normal, battle and scout messages show
	/// PARAM0's name. Any other type or position returns an empty string.
	/// </summary>
	public string Get_Name()
	{
		switch (m_ePos)
		{
		case EChattingPos.ALL:
			{
				string strGuild = m_pStr.Get_Chat_Guild_String((EGuildChatType)m_nType, m_strMsg);
				switch ((EGuildChatType)m_nType)
				{
				case EGuildChatType.NORMAL:
					return m_apUser[(int)EChatParam.PARAM0].m_strName;

				case EGuildChatType.ATK_VICTORY:
				case EGuildChatType.ATK_LOSE:
				case EGuildChatType.DEF_VICTORY:
				case EGuildChatType.DEF_LOSE:
				case EGuildChatType.SCOUT:
					return m_apUser[(int)EChatParam.PARAM0].m_strName;
				}
			}
			break;

		case EChattingPos.GUILD:
			{
				string strGuild = m_pStr.Get_Chat_Guild_String((EGuildChatType)m_nType, m_strMsg);
				switch ((EGuildChatType)m_nType)
				{
				case EGuildChatType.NORMAL:
					return m_apUser[(int)EChatParam.PARAM0].m_strName;

				case EGuildChatType.JOIN:
				case EGuildChatType.QUIT:
				case EGuildChatType.KICKOUT:
				case EGuildChatType.PROMOTE:
				case EGuildChatType.DEMOTE:
				case EGuildChatType.CHANGE_LEADER:
				case EGuildChatType.CHANGE_LEADER_AUTO:
				case EGuildChatType.BUILD:
				case EGuildChatType.EXPLORE:
					return "SYSTEM";

				case EGuildChatType.ATK_VICTORY:
				case EGuildChatType.ATK_LOSE:
				case EGuildChatType.DEF_VICTORY:
				case EGuildChatType.DEF_LOSE:
				case EGuildChatType.SCOUT:
					return m_apUser[(int)EChatParam.PARAM0].m_strName;
				}

			}
			break;
		}

		return string.Empty;
	}
}

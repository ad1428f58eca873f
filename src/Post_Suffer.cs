/*
 * Mail records for scout reports, system messages and battle reports are read from and written
 * back to a DataParser in one fixed field order per type, so each Set_SaveData must mirror its
 * DataLoad exactly. The outer records (Post_Suffer_Scout, Post_System, Post_War) measure how many
 * bytes their load consumed. Post_War nests Post_WarMng, which nests per-side guild, member and
 * army records and a list of fights. Post_War also totals its own side's losses into a summary
 * line. ProfileImg holds Image targets and callbacks until its sprite arrives, then applies them
 * and clears both lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A scout report about one base building. DataLoad and Set_SaveData use the same field order,
/// ending with the building kind as a 16-bit value.
/// </summary>
public class Post_Suffer_Scout : MgrClass
{
	public int			m_nIdx;		//기지 인덱스
	public EBuildName	m_eBuild;	//기지건물 이름
	public int			m_nPosX;	//기지건물 좌표X
	public int			m_nPosY;	//기지건물 좌표Y

	public Sync_Time	m_pSTime = new Sync_Time(true);	//방어이동 시간
	public long			m_lUID;		//공격자 아이디
	public long			m_lImgIdx;	//프로필 이미지 번호
	public string		m_strTag;	//공격자 연맹마크
	public string		m_strName;	//공격자 닉네임
	public int			m_nUserX;	//공격자 기지 좌표X
	public int			m_nUserY;	//공격자 기지 좌표Y

	public bool			m_bRead = false;

	private int			m_nDataSize;

	public void DataLoad(DataParser pData)
	{
		// The offset is taken before the first read so that the bytes this record consumed can be
		// measured after the last field.
		int nStart = pData.m_nOffset;
		m_nIdx = pData.ReadInt32();
		m_nPosX = (int)pData.ReadInt16();
		m_nPosY = (int)pData.ReadInt16();
		int nTime = pData.ReadInt32();
		m_pSTime.Set_Time(nTime);
		// The attacker id travels as a 32-bit value and is widened here. Set_SaveData narrows it
		// back with an int cast.
		m_lUID = (long)pData.ReadInt32();
		m_lImgIdx = pData.ReadInt64();
		m_strTag = pData.ReadString(3);
		m_strName = pData.ReadString(48);
		m_nUserX = (int)pData.ReadInt16();
		m_nUserY = (int)pData.ReadInt16();
		m_eBuild = (EBuildName)pData.ReadInt16();

		m_nDataSize = pData.m_nOffset - nStart;
	}

	public int Get_DataSize()
	{
		// Returns the measured byte count plus one. If DataLoad never ran, the result is 1.
		return m_nDataSize+1;
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt32(m_nIdx);
		pData.WriteInt16((short)m_nPosX);
		pData.WriteInt16((short)m_nPosY);
		pData.WriteInt32(m_pSTime.m_nTime);
		pData.WriteInt32((int)m_lUID);
		pData.WriteInt64(m_lImgIdx);
		pData.WriteString(m_strTag, 3);
		pData.WriteString(m_strName, 48);
		pData.WriteInt16((short)m_nUserX);
		pData.WriteInt16((short)m_nUserY);
		pData.WriteInt16((short)m_eBuild);
	}
}

public class Post_SystemMng : MgrClass
{
	public string m_strTitle;	//시스템 메일 제목
	public string m_strMsg;		//시스템 메일 내용
	public int m_nSetTime;		//유지시간

	public Post_Item[] m_apItem;	//선물

	//쿠폰번호와 링크
	public string m_strCode;
	public string m_strURL;

	public Post_SystemMng()
	{
		// All six gift slots exist from construction, so DataLoad and Set_SaveData can call into
		// each slot without null checks. The count 6 is repeated in both loops and must stay in
		// step with this array.
		m_apItem = new Post_Item[6];
		for(int i=0;i<6;i++)
			m_apItem[i] = new Post_Item();
	}

	public bool DataLoad(DataParser pData)
	{
		bool bRtn = false;
		//////////////////////////////////////////////////////////////////////////
		//타이틀 (최대길이 255바이트+널문자하나)
		m_strTitle = pData.ReadNameString();
		//메시지 (최대길이 1024바이트+널문자하나)
		m_strMsg = pData.ReadInfoString();
		//유지시간 (초)
		m_nSetTime = pData.ReadInt32();

		//선물
		for(int i=0;i<6;i++)
		{
			// All six slots are read whatever they hold, because the stream always carries six
			// entries. bRtn becomes true at the first slot whose kind is not NONE and stays true.
			m_apItem[i].DataLoad(pData);
			if(m_apItem[i].m_eKind != EItemKind.NONE)
			{
				bRtn = true;	//하나라도 아이템이 있으면
			}
		}

		//////////////////////////////////////////////////////////////////////////
		//쿠폰번호 (최대길이 255바이트+널문자하나)
		m_strCode = pData.ReadNameString();
		//링크 (최대길이 1024바이트+널문자하나)
		m_strURL = pData.ReadInfoString();

		return bRtn;
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteNameString(m_strTitle);
		pData.WriteInfoString(m_strMsg);
		pData.WriteInt32(m_nSetTime);

		//선물
		for (int i = 0; i < 6; i++)
		{
			m_apItem[i].Set_SaveData(pData);
		}

		//////////////////////////////////////////////////////////////////////////
		//쿠폰번호 (최대길이 255바이트+널문자하나)
		pData.WriteNameString(m_strCode);
		//링크 (최대길이 1024바이트+널문자하나)
		pData.WriteInfoString(m_strURL);
	}
}

public class Post_System : MgrClass
{
	//Request로 받은 DB에 넣어주는 값
	public long m_lUID;	
	public int m_nPoint;
	public bool m_bGet;
	/// <summary>
	/// True when at least one gift slot of m_pMng held an item at load time. It is set only by
	/// DataLoad and is not written by Set_SaveData.
	/// </summary>
	public bool m_bItemCheck;

	public Sync_Time m_pSTime = new Sync_Time(true);

	//받아서 넣어주는 정보
	public Post_SystemMng m_pMng = new Post_SystemMng();

	public bool			m_bRead = false;

	public int			m_nDataSize;

	public void DataLoad(DataParser pData)
	{
		int nStart = pData.m_nOffset;

		//일단 Post
		//post unique index 0,1,2 ... 40억
		m_lUID = pData.ReadInt64();
		//메시지 유지 시간 
		//종료시간이 시스템 메시지에 포함됨
		int nTime = pData.ReadInt32();
		m_pSTime.Set_Time(nTime);

		//0보다 크면 플러스 부호를 붙여서 보여줘야한다
		m_nPoint = pData.ReadInt32();
		//선물 받았는지
		m_bGet = pData.ReadBoolean();
		//아이템이 활성화 되어있는 지 있으면 true
		m_bItemCheck = m_pMng.DataLoad(pData);

		// Covers the post header and the whole nested Post_SystemMng, strings included.
		m_nDataSize = pData.m_nOffset - nStart;
	}

	public int Get_DataSize()
	{
		return m_nDataSize+1;
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt64(m_lUID);
		pData.WriteInt32(m_pSTime.m_nTime);
		pData.WriteInt32(m_nPoint);
		pData.WriteBoolean(m_bGet);
		m_pMng.Set_SaveData(pData);
	}
}

public class Post_WarVsInfo : MgrClass
{
	public long m_lWarID;
	public EAtkPos	m_eWinPos;
	public int[] m_anUserID = new int[(int)EAtkPos.MAX];

	public void DataLoad(DataParser pData)
	{
		m_lWarID = pData.ReadInt64();
		m_eWinPos = (EAtkPos)pData.ReadInt8();
		// User ids arrive from the highest EAtkPos index down to 0. For example, if MAX were 2,
		// the first int would go to index 1. Set_SaveData walks the same descending order.
		for(int i=(int)EAtkPos.MAX-1;i>-1;i--)
		{
			m_anUserID[i] = pData.ReadInt32();
		}
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt64(m_lWarID);
		pData.WriteInt8((sbyte)m_eWinPos);
		for(int i=(int)EAtkPos.MAX-1;i>-1;i--)
			pData.WriteInt32(m_anUserID[i]);
	}
}
//연맹
public class Post_WarGuildInfo : MgrClass
{
	public long m_lImgIdx; //길드 문양
	public string m_strTag;
	public string m_strGuild;

	public List<Post_WarUserInfo> m_listUser = new List<Post_WarUserInfo>();

	public void DataLoad(DataParser pData)
	{
		m_lImgIdx = pData.ReadInt64();
		m_strTag = pData.ReadString(3);
		m_strGuild = pData.ReadString(48);
		// The member count is a signed byte, so a negative value reads no members. In Set_SaveData
		// a count of 128 or more would not fit the sbyte cast.
		int nCnt = (int)pData.ReadInt8();
		// Clearing first makes a second load replace the members instead of appending to them.
		m_listUser.Clear();
		for(int i=0;i<nCnt;i++)
		{
			Post_WarUserInfo pInfo = new Post_WarUserInfo();
			pInfo.DataLoad(pData);
			m_listUser.Add(pInfo);
		}
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt64(m_lImgIdx);
		pData.WriteString(m_strTag, 3);
		pData.WriteString(m_strGuild, 48);
		pData.WriteInt8((sbyte)m_listUser.Count);
		for(int i=0,nCnt=m_listUser.Count;i<nCnt;i++)
			m_listUser[i].Set_SaveData(pData);
	}

	public bool CheckMyPos()
	{
		for(int i=0;i<m_listUser.Count;i++)
		{
			// m_pUser comes from the base class. The method returns true when that id matches any
			// loaded member of this side.
			if(m_pUser.m_lUID == m_listUser[i].m_lUID)
				return true;
		}
		return false;
	}
}
public class Post_WarArmyInfo : MgrClass
{
	public EArmyType m_eArmy;
	public sbyte m_byLV;
	public int m_nCnt;
	public int m_nKill;
	public int m_nDie;
	public int m_nInjury;

	public void DataLoad(DataParser pData)
	{
		m_eArmy = (EArmyType)pData.ReadInt8();
		m_byLV = pData.ReadInt8();
		m_nCnt = pData.ReadInt32();
		m_nKill = pData.ReadInt32();
		m_nDie = pData.ReadInt32();
		m_nInjury = pData.ReadInt32();
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt8((sbyte)m_eArmy);
		pData.WriteInt8(m_byLV);
		pData.WriteInt32(m_nCnt);
		pData.WriteInt32(m_nKill);
		pData.WriteInt32(m_nDie);
		pData.WriteInt32(m_nInjury);
	}
}
public class Post_WarUserInfo : MgrClass
{
	public long m_lUID;
	public long m_lImgIdx; //프로필 이미지
	public string m_strName; //이름
	public long[] m_alPlunder = new long[4]; //노획물
	public int m_nLossPower; //손실 전투력
	public int m_nPosX;
	public int m_nPosY;

	public List<Post_WarArmyInfo> m_listArmy = new List<Post_WarArmyInfo>();
	public int[] m_anStudy;

	public void DataLoad(DataParser pData)
	{
		// Plunder amounts come first, ahead of the id, and Set_SaveData keeps that order.
		for(int i=0;i<4;i++)
			m_alPlunder[i] = pData.ReadInt64();
		m_lUID = (long)pData.ReadInt32();
		m_lImgIdx = pData.ReadInt64();
		m_strName = pData.ReadString(48);
		m_nLossPower = pData.ReadInt32();
		m_nPosX = (int)pData.ReadInt16();
		m_nPosY = (int)pData.ReadInt16();

		// Army entries are appended to whatever the list already holds. Unlike the guild member
		// list, this list is not cleared before loading.
		int nCnt = (int)pData.ReadInt8();
		for(int i=0;i<nCnt;i++)
		{
			Post_WarArmyInfo pInfo = new Post_WarArmyInfo();
			pInfo.DataLoad(pData);
			m_listArmy.Add(pInfo);
		}

		nCnt = (int)pData.ReadInt8();
		// m_anStudy stays null until this line runs, so Set_SaveData needs a prior DataLoad or an
		// assigned array.
		m_anStudy = new int[nCnt];
		for(int i=0;i<nCnt;i++)
			m_anStudy[i] = pData.ReadInt32();
	}

	public void Set_SaveData(DataParser pData)
	{
		for (int i = 0; i < 4; i++)
			pData.WriteInt64(m_alPlunder[i]);

		pData.WriteInt32((int)m_lUID);
		pData.WriteInt64(m_lImgIdx);
		pData.WriteString(m_strName, 48);
		pData.WriteInt32(m_nLossPower);
		pData.WriteInt16((short)m_nPosX);
		pData.WriteInt16((short)m_nPosY);

		pData.WriteInt8((sbyte)m_listArmy.Count);
		for(int i=0,nCnt= m_listArmy.Count;i<nCnt;i++)
			m_listArmy[i].Set_SaveData(pData);

		pData.WriteInt8((sbyte)m_anStudy.Length);
		for (int i = 0, nCnt = m_anStudy.Length; i < nCnt; i++)
			pData.WriteInt32(m_anStudy[i]);
	}
}

public class Post_WarMng : MgrClass
{
	public long m_lUID;					//서버 고유 인덱스

	public EBuildName m_eBuild;			//전장타입

	public short	m_shPosX;			//꼭짓점으로부터상대적 x좌표
	public short	m_shPosY;			//꼭짓점으로부터상대적 y좌표

	public EAtkPos	m_eWinPos;			//승리자측진영번호
	public int		m_nFireTime;		//전투시간(분)
	public int		m_nDef;				//공격권방어유지시간
	public int		m_nDefMax;			//유효방어유지시간
	public Sync_Time m_pSTime = new Sync_Time(true);	//전투발생시간
	public Post_WarGuildInfo[] m_apGuild = new Post_WarGuildInfo[(int)EAtkPos.MAX];

	public List<Post_WarVsInfo> m_listWar = new List<Post_WarVsInfo>();	//진행된 모든 전투의 목록

	public Post_WarMng()
	{
		// One guild record is created per side so DataLoad can fill each one in place.
		for(int i=0;i<(int)EAtkPos.MAX;i++)
			m_apGuild[i] = new Post_WarGuildInfo();
	}

	public void DataLoad(DataParser pData)
	{
		//첨부파일
		//DB저장용 전장 인덱스(최대 약 40억)
		m_lUID = pData.ReadInt64();
		//전투발생시간
		int nTime = pData.ReadInt32();
		m_pSTime.Set_Time(nTime);
		m_eWinPos = (EAtkPos)pData.ReadInt8();
		//전투 시간
		m_nFireTime = pData.ReadInt32();
		//공격권 방어유지시간(분)
		m_nDef = pData.ReadInt16();
		//공격 유효 시간
		m_nDefMax = pData.ReadInt16();
		//전장 종류
		m_eBuild = (EBuildName)pData.ReadInt16();
		//진영 유저 정보를 받아온다
		for(int i=(int)EAtkPos.MAX-1;i>-1;i--)
		{
			// Sides are read from the highest index down, the same order Set_SaveData and
			// Post_WarVsInfo use.
			m_apGuild[i].DataLoad(pData);
		}

		//진영 목록
		int nCnt = (int)pData.ReadInt16();
		for(int i=0;i<nCnt;i++)
		{
			Post_WarVsInfo pVs = new Post_WarVsInfo();
			pVs.DataLoad(pData);
			m_listWar.Add(pVs);
		}
		//추가정보
		//기지 타입에 대한 꼭짓점의 상대적 x, y좌표
		m_shPosX = pData.ReadInt16();
		// The corner-relative position follows the fight list, so it can only be read after every
		// fight has been parsed.
		m_shPosY = pData.ReadInt16();
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt64(m_lUID);
		pData.WriteInt32(m_pSTime.m_nTime);
		pData.WriteInt8((sbyte)m_eWinPos);
		pData.WriteInt32(m_nFireTime);
		pData.WriteInt16((short)m_nDef);
		pData.WriteInt16((short)m_nDefMax);
		pData.WriteInt16((short)m_eBuild);

		for (int i = (int)EAtkPos.MAX - 1; i > -1; i--)
			m_apGuild[i].Set_SaveData(pData);

		// The list count is narrowed to short to match the ReadInt16 in DataLoad.
		pData.WriteInt16((short)m_listWar.Count);
		for(int i=0,nCnt=m_listWar.Count;i<nCnt;i++)
		{
			m_listWar[i].Set_SaveData(pData);	
		}

		pData.WriteInt16(m_shPosX);
		pData.WriteInt16(m_shPosY);
	}
}

public class Post_War : MgrClass
{
	//일단 Post
	public long			m_lUID;		//post unique index 0,1,2 ... 40억
	public EAtkPos		m_ePos;		//내진영 0:좌측, 1:우측
	public sbyte		m_byScoutLV;//정찰병 수준 (1:공격측, 2:수비측)
	public Sync_Time	m_pSTime = new Sync_Time(true);	//메시지 유지 시간
	public Post_WarMng	m_pMng = new Post_WarMng();

	public bool			m_bRead = false;

	private int			m_nDataSize;

	public void DataLoad(DataParser pData)
	{
		int nStart = pData.m_nOffset;

		//일단 Post
		m_lUID = pData.ReadInt64();
		// m_ePos selects which entry of m_pMng.m_apGuild is this player's side, and Get_SimpleInfo
		// relies on that.
		m_ePos = (EAtkPos)pData.ReadInt8();
		m_byScoutLV = pData.ReadInt8();
		int nTime = pData.ReadInt32();
		m_pSTime.Set_Time(nTime);
		m_pMng.DataLoad(pData);

		// Includes everything nested in m_pMng: both sides, their members and armies, and the
		// fight list.
		m_nDataSize = pData.m_nOffset - nStart;
	}

	public void Set_SaveData(DataParser pData)
	{
		pData.WriteInt64(m_lUID);
		pData.WriteInt8((sbyte)m_ePos);
		pData.WriteInt8(m_byScoutLV);
		pData.WriteInt32(m_pSTime.m_nTime);
		m_pMng.Set_SaveData(pData);
	}

	public int Get_DataSize()
	{
		return m_nDataSize+1;
	}

	public string Get_Title()
	{
		// The title depends on this player's side and the winning side. When the string table
		// returns a building position, it is appended in parentheses, as in title(pos).
		string strOut = m_pStr.Get_Post_War_Title(m_ePos, m_pMng.m_eWinPos);
		string strPos = m_pStr.Get_Post_Build_Pos(m_pMng.m_eBuild);
		if (strPos != null)
		{
			return new StringBuilder().AppendFormat("{0}({1})", strOut, strPos).ToString();
		}
		return strOut;
	}

	public string Get_SimpleInfo()
	{
		StringBuilder sb = new StringBuilder();

		// The totals are kept in long so that adding many int32 counts across members and armies
		// does not overflow an int.
		long lDie = 0;
		long lKill = 0;
		long lLogPower = 0;
		long lInjury = 0;
		// Only this player's own side is summed. For example, two members with loss power 100 and
		// 40, whose armies have kills 10 and 5, give a loss power of 140 and a kill total of 15.
		Post_WarGuildInfo pInfo = m_pMng.m_apGuild[(int)m_ePos];
		for(int i=pInfo.m_listUser.Count-1;i>-1;i--)
		{
			Post_WarUserInfo pUInfo = pInfo.m_listUser[i];
			lLogPower += pUInfo.m_nLossPower;
			for(int j=pUInfo.m_listArmy.Count-1;j>-1;j--)
			{
				Post_WarArmyInfo pAInfo = pUInfo.m_listArmy[j];
				lDie += pAInfo.m_nDie;
				lKill += pAInfo.m_nKill;
				lInjury += pAInfo.m_nInjury;
			}
		}
		// Each total is shown as an interface label and a CommaValue-formatted number, in the
		// order kill, death, injury, loss power, each followed by a space.
		sb.AppendFormat("{0}:{1} ", m_pStr.Get_InterMsg(290), m_pUtil.CommaValue(lKill));
		sb.AppendFormat("{0}:{1} ", m_pStr.Get_InterMsg(291), m_pUtil.CommaValue(lDie));
		sb.AppendFormat("{0}:{1} ", m_pStr.Get_InterMsg(292), m_pUtil.CommaValue(lInjury));
		sb.AppendFormat("{0}:{1} ", m_pStr.Get_InterMsg(293), m_pUtil.CommaValue(lLogPower));

		return sb.ToString();
	}
}

public class ProfileImg : MgrClass
{
	public long m_lImgIdx;
	public Sprite m_sprImg;

	public bool m_bGuildMark;	//연합문양

	/// <summary>
	/// Image targets waiting for the sprite. Set_Img fills each one and then drops it.
	/// </summary>
	private List<Image> m_listCB = new List<Image>();
	private List<OneParamDelegate> m_listCall = new List<OneParamDelegate>();

	/// <summary>
	/// m_sprImg is still null at construction, so the given image is always queued until Set_Img
	/// runs.
	/// </summary>
	public ProfileImg(long lImgIdx, bool bGuildMark, Image pImg)
	{
		m_lImgIdx = lImgIdx;
		m_bGuildMark = bGuildMark;
		Set_EndCB(pImg);
	}

	public void Set_Img(Sprite sprImg)
	{
		m_sprImg = sprImg;
		// Queued images are walked from the end, and null entries are skipped. For a guild mark
		// whose image has more than one child, the first child is hidden once the sprite is set.
		for(int i=m_listCB.Count-1;i>-1;i--)
		{
			if(m_listCB[i] != null)
			{
				m_listCB[i].sprite = m_sprImg;
				m_listCB[i].color = Color.white;
				if(m_bGuildMark && m_listCB[i].transform.childCount > 1)
				{
					m_listCB[i].transform.GetChild(0).gameObject.SetActive(false);
				}
				m_listCB[i].SetNativeSize();
			}
		}
		// Callbacks run only after every queued image has been filled, and each one receives this
		// object.
		for(int i=m_listCall.Count-1;i>-1;i--)
		{
			if(m_listCall[i] != null)
			{
				m_listCall[i].Invoke(this);
			}
		}
		// Both queues are emptied. Once m_sprImg is non-null, later Set_EndCB calls are served at
		// once instead of being queued.
		m_listCall.Clear();
		m_listCB.Clear();
	}

	public void Set_EndCB(Image pImg)
	{
		// If the sprite is already loaded, the image is filled immediately. Otherwise it is
		// queued, even when null, and Set_Img skips null entries later.
		if(m_sprImg != null)
		{
			if(pImg != null)
			{
				pImg.sprite = m_sprImg;
				pImg.color = Color.white;
				if(m_bGuildMark && pImg.transform.childCount > 1)
				{
					pImg.transform.GetChild(0).gameObject.SetActive(false);
				}
				pImg.SetNativeSize();
			}
		}
		else
			m_listCB.Add(pImg);
	}

	public void Set_EndCB(OneParamDelegate pCB)
	{
		// Same rule as for images: run the callback now if the sprite exists, otherwise queue it.
		// A null callback is queued and then skipped.
		if(m_sprImg != null)
		{
			if(pCB != null)
				pCB(this);
		}
		else
			m_listCall.Add(pCB);
	}
}

/*
 * Loads and serves the game's shared UI art: icon sprite sheets, general card and icon pages, army
 * illustrations, materials and fixed color tables, all filled by LoadResource when the object is
 * constructed. Icon lookups turn a flat image number into a sheet page and a position within it.
 * Item kinds are mapped to those numbers before lookup. Profile and guild images whose index is
 * above the built-in range are queued in m_listIdleProfileImg. The ProfileLoad coroutine, started
 * through m_pMgr, reads each one from a local cache or downloads it, then moves it to
 * m_listProfileImg, where later requests find it. PopUpImgLoad fills popup banner sprites the same
 * way.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Public_Resources : MgrClass
{
	public Material m_matSprite;

	public Material m_matGray;

	/// <summary>
	/// Each icon field holds pages of sprites taken from the
	/// UI/Inter/Icon/&lt;set&gt;_&lt;page&gt;_icon sheets; the number of pages is fixed in
	/// LoadResource.
	/// </summary>
	public Sprite[][] m_asprIcon0;

	public Sprite[][] m_asprIcon1;

	public Sprite[][] m_asprIcon2;

	public Sprite[][] m_asprIcon3;

	public Sprite[][] m_asprIcon4;

	public Sprite[][] m_asprIcon6;

	public Sprite[][] m_asprIcon7;

	public Sprite[][] m_asprIcon8;

	/// <summary>
	/// Filled lazily by Get_GenCard, six sprites per page; a page stays null until it is first
	/// requested.
	/// </summary>
	public Sprite[][] m_asprGenCard;

	public Sprite[] m_asprGenEdge;

	/// <summary>
	/// Filled lazily by Get_GenIcon, one hundred sprites per page.
	/// </summary>
	public Sprite[][] m_asprGenSmall;

	public Sprite[] m_asprArmyIllust;

	public Sprite[] m_asprProfileOutline;

	/// <summary>
	/// Set while ProfileLoad runs so that Set_ProFileImg starts only one loader at a time.
	/// </summary>
	private bool bProfileCoroutine;

	/// <summary>
	/// Entries whose image has been loaded; Set_ProFileImg and RemoveProfile search this list
	/// first.
	/// </summary>
	public List<ProfileImg> m_listProfileImg = new List<ProfileImg>();

	/// <summary>
	/// Queue of requested entries still waiting for ProfileLoad; the loader always takes the entry
	/// at index 0.
	/// </summary>
	private List<ProfileImg> m_listIdleProfileImg = new List<ProfileImg>();

	public int m_nGenGageMax = 100;

	public Color[] m_colGage = new Color[5]
	{
		Color.red,
		Color.white,
		new Color(1f, 0.84705883f, 0f),
		new Color(0f, 1f, 1f),
		new Color(1f, 106f / 255f, 0f)
	};

	public Color[] m_colGageBG = new Color[6]
	{
		Color.white,
		Color.red,
		new Color(61f / 255f, 1f, 93f / 255f),
		new Color(1f, 0.84705883f, 0f),
		new Color(0f, 1f, 1f),
		new Color(1f, 106f / 255f, 0f)
	};

	public Color[] m_colLV = new Color[5]
	{
		new Color(127f / 255f, 0f, 0f),
		new Color(127f / 255f, 51f / 255f, 0f),
		new Color(206f / 255f, 0f, 2f / 51f),
		new Color(1f, 106f / 255f, 0f),
		new Color(1f, 0.84705883f, 0f)
	};

	/// <summary>
	/// Indexed by the color part of a guild mark index (lIdx / 10000), so that part must stay below
	/// 20.
	/// </summary>
	public Color[] m_colGuildFlag = new Color[20]
	{
		new Color(19f / 255f, 152f / 255f, 219f / 255f),
		new Color(236f / 255f, 23f / 255f, 23f / 255f),
		new Color(206f / 255f, 16f / 85f, 92f / 255f),
		new Color(254f / 255f, 219f / 255f, 10f / 51f),
		new Color(22f / 255f, 11f / 17f, 29f / 255f),
		new Color(122f / 255f, 22f / 255f, 53f / 85f),
		new Color(196f / 255f, 196f / 255f, 196f / 255f),
		new Color(76f / 255f, 1f, 0f),
		new Color(0f, 1f, 0.5647059f),
		new Color(0f, 1f, 0.12941177f),
		new Color(182f / 255f, 1f, 0f),
		new Color(1f, 0.84705883f, 0f),
		new Color(1f, 106f / 255f, 0f),
		new Color(1f, 106f / 255f, 194f / 255f),
		new Color(126f / 255f, 1f, 119f / 255f),
		new Color(1f, 0.58431375f, 0.19607843f),
		new Color(237f / 255f, 1f, 168f / 255f),
		new Color(1f, 158f / 255f, 0.9647059f),
		new Color(127f / 255f, 0f, 22f / 51f),
		new Color(127f / 255f, 0f, 0f)
	};

	public Color[] m_acolBG = new Color[8]
	{
		new Color(0.15f, 0.15f, 0.15f, 1f),
		new Color(0f, 1f, 1f, 1f),
		new Color(0f, 0.25f, 1f, 1f),
		new Color(0f, 0.8f, 0f, 1f),
		new Color(1f, 0f, 0f, 1f),
		new Color(0.5f, 1f, 0f, 1f),
		new Color(0.6f, 0.6f, 0.6f, 1f),
		new Color(1f, 1f, 0f, 1f)
	};

	/// <summary>
	/// Indexed directly by (int)EAtkCastleUserGrade in Set_ProFileOutLineImg, so it needs one entry
	/// for each grade value in use.
	/// </summary>
	public Color[] m_acolAtkCastleProfileOutline = new Color[18]
	{
		new Color(1f, 0.6666667f, 0.19607843f, 1f),
		new Color(1f, 1f, 1f, 1f),
		new Color(0.8627451f, 0.6666667f, 0.39215687f, 1f),
		new Color(0.6666667f, 0.88235295f, 0.39215687f, 1f),
		new Color(0.39215687f, 0.88235295f, 0.47058824f, 1f),
		new Color(0.39215687f, 0.78431374f, 0.88235295f, 1f),
		new Color(0.39215687f, 0.39215687f, 0.88235295f, 1f),
		new Color(0.78431374f, 0.39215687f, 0.88235295f, 1f),
		new Color(0.88235295f, 0.27450982f, 0.5882353f, 1f),
		new Color(0.88235295f, 0.5882353f, 0.27450982f, 1f),
		new Color(1f, 1f, 1f, 1f),
		new Color(0.74509805f, 0.74509805f, 0.74509805f, 1f),
		new Color(0.627451f, 0.39215687f, 0.3529412f, 1f),
		new Color(0.627451f, 0.3529412f, 0.43137255f, 1f),
		new Color(0.3529412f, 0.39215687f, 0.6666667f, 1f),
		new Color(0.3529412f, 0.5882353f, 0.5882353f, 1f),
		new Color(0.3529412f, 0.6666667f, 0.3529412f, 1f),
		new Color(0.6666667f, 0.5882353f, 0.3529412f, 1f)
	};

	public Color[] m_acolAtkCastleTimerBG = new Color[4]
	{
		new Color(1f, 0.7058824f, 0.078431375f, 0.78431374f),
		new Color(1f, 0f, 0f, 0.78431374f),
		new Color(0f, 1f, 0f, 0.78431374f),
		new Color(0f, 0f, 1f, 0.78431374f)
	};

	public Public_Resources()
	{
		LoadResource();
	}

	public void LoadResource()
	{
		m_asprIcon0 = new Sprite[1][];
		m_asprIcon1 = new Sprite[13][];
		m_asprIcon2 = new Sprite[3][];
		m_asprIcon3 = new Sprite[1][];
		m_asprIcon4 = new Sprite[1][];
		m_asprIcon6 = new Sprite[3][];
		m_asprIcon7 = new Sprite[1][];
		m_asprIcon8 = new Sprite[1][];
		// Each loop fills every page of its set, from the last page to the first.
		for (int i = m_asprIcon0.Length - 1; i > -1; i--)
		{
			m_asprIcon0[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/0_{0}_icon", i));
		}
		for (int i = m_asprIcon1.Length - 1; i > -1; i--)
		{
			m_asprIcon1[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/1_{0}_icon", i));
		}
		for (int i = m_asprIcon2.Length - 1; i > -1; i--)
		{
			m_asprIcon2[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/2_{0}_icon", i));
		}
		for (int i = m_asprIcon3.Length - 1; i > -1; i--)
		{
			m_asprIcon3[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/3_{0}_icon", i));
		}
		for (int i = m_asprIcon4.Length - 1; i > -1; i--)
		{
			m_asprIcon4[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/4_{0}_icon", i));
		}
		for (int i = m_asprIcon6.Length - 1; i > -1; i--)
		{
			m_asprIcon6[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/6_{0}_icon", i));
		}
		for (int i = m_asprIcon7.Length - 1; i > -1; i--)
		{
			m_asprIcon7[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/7_{0}_icon", i));
		}
		for (int i = m_asprIcon8.Length - 1; i > -1; i--)
		{
			m_asprIcon8[i] = m_pUtil.LoadSpriteAll(string.Format("UI/Inter/Icon/8_{0}_icon", i));
		}
		m_asprGenEdge = m_pUtil.LoadSpriteAll("GenIllust/cardedge");
		// Card and small-icon pages are only allocated here; their sprites load on demand.
		m_asprGenCard = new Sprite[34][];
		m_asprGenSmall = new Sprite[3][];
		m_asprArmyIllust = new Sprite[10];
		for (int i = m_asprArmyIllust.Length - 1; i > -1; i--)
		{
			m_asprArmyIllust[i] = m_pUtil.LoadSprite(string.Format("ArmyIllust/{0}", i));
		}
		m_matGray = m_pUtil.ResLoad("UI/Inter/Materials/Grayscale", typeof(Material)) as Material;
		m_matSprite = m_pUtil.ResLoad("UI/Inter/Materials/WorldObj_Cutout", typeof(Material)) as Material;
		m_asprProfileOutline = new Sprite[2];
		m_asprProfileOutline = m_pUtil.LoadSpriteAll($"UI/Inter/Etc/atkcastle");
		// Only the loaded list is cleared here; the pending queue is kept.
		m_listProfileImg.Clear();
	}

	/// <summary>
	/// Reloads only the card edge and the army illustrations. It reuses the m_asprArmyIllust array,
	/// so LoadResource must have run first.
	/// </summary>
	public void LoadResourceGen()
	{
		m_asprGenEdge = m_pUtil.LoadSpriteAll("GenIllust/cardedge");
		for (int i = m_asprArmyIllust.Length - 1; i > -1; i--)
		{
			m_asprArmyIllust[i] = m_pUtil.LoadSprite(string.Format("ArmyIllust/{0}", i));
		}
	}

	/// <summary>
	/// Counts sprites across all pages of a set, so a set with pages of 36, 36 and 10 returns 82.
	/// Guild mark backgrounds and marks share m_asprIcon4, so they return fixed counts of 15 and 10
	/// that match the split used in Get_Icon. BUILDING returns 1 because only its first sprite is
	/// used. Sets not listed return 0.
	/// </summary>
	public int Get_Icon_Cnt(EIcon eIcon)
	{
		int nCnt = 0;
		int i;
		int j;
		switch (eIcon)
		{
		case EIcon.NORMAL:
			for (i = 0; i < m_asprIcon0.Length; i++)
			{
				nCnt += m_asprIcon0[i].Length;
			}
			break;
		case EIcon.SHOP_USERSKILL:
			for (j = 0; j < m_asprIcon1.Length; j++)
			{
				nCnt += m_asprIcon1[j].Length;
			}
			break;
		case EIcon.TR:
			for (j = 0; j < m_asprIcon2.Length; j++)
			{
				nCnt += m_asprIcon2[j].Length;
			}
			break;
		case EIcon.USER_PROFILE:
			for (i = 0; i < m_asprIcon3.Length; i++)
			{
				nCnt += m_asprIcon3[i].Length;
			}
			break;
		case EIcon.GUILD_MARK_BG:
			return 15;
		case EIcon.GUILD_MARK:
			return 10;
		case EIcon.NATION:
			for (j = 0; j < m_asprIcon6.Length; j++)
			{
				nCnt += m_asprIcon6[j].Length;
			}
			break;
		case EIcon.BUILDING:
			return 1;
		case EIcon.GUILD_BUILDING:
			for (i = 0; i < m_asprIcon8.Length; i++)
			{
				nCnt += m_asprIcon8[i].Length;
			}
			break;
		}
		return nCnt;
	}

	/// <summary>
	/// Maps a flat image number to a page and a position in the chosen set. A position past the end
	/// of its page returns null.
	/// </summary>
	public Sprite Get_Icon(EIcon eIcon, int nImgNo)
	{
		switch (eIcon)
		{
		case EIcon.NORMAL:
			if (m_asprIcon0[0].Length - 1 < nImgNo)
			{
				return null;
			}
			return m_asprIcon0[0][nImgNo];
		case EIcon.SHOP_USERSKILL:
		{
			// SHOP_USERSKILL pages hold 36 sprites, so number 146 gives page 4, position 2.
			int nPage = nImgNo / 36;
			int nPos = nImgNo % 36;
			if (m_asprIcon1[nPage].Length - 1 < nPos)
			{
				return null;
			}
			return m_asprIcon1[nPage][nPos];
		}
		case EIcon.TR:
		{
			// TR pages hold 25 sprites, so number 60 gives page 2, position 10.
			int nPage = nImgNo / 25;
			int nPos = nImgNo % 25;
			if (m_asprIcon2[nPage].Length - 1 < nPos)
			{
				return null;
			}
			return m_asprIcon2[nPage][nPos];
		}
		case EIcon.USER_PROFILE:
			if (m_asprIcon3[0].Length - 1 < nImgNo)
			{
				return null;
			}
			return m_asprIcon3[0][nImgNo];
		case EIcon.GUILD_MARK_BG:
			// Backgrounds occupy the first 15 slots of the single guild sheet.
			if (nImgNo >= 15)
			{
				return null;
			}
			return m_asprIcon4[0][nImgNo];
		case EIcon.GUILD_MARK:
		{
			// Marks follow the backgrounds in the same sheet, so mark 3 is slot 18.
			int nPos = nImgNo + 15;
			if (m_asprIcon4[0].Length - 1 < nPos)
			{
				return null;
			}
			return m_asprIcon4[0][nPos];
		}
		case EIcon.NATION:
		{
			// NATION pages hold 100 sprites, so number 215 gives page 2, position 15.
			int nPage = nImgNo / 100;
			int nPos = nImgNo % 100;
			if (m_asprIcon6[nPage].Length - 1 < nPos)
			{
				return null;
			}
			return m_asprIcon6[nPage][nPos];
		}
		case EIcon.BUILDING:
			// BUILDING ignores nImgNo and returns the first sprite.
			return m_asprIcon7[0][0];
		case EIcon.GUILD_BUILDING:
			return m_asprIcon8[0][nImgNo];
		default:
			return null;
		}
	}

	/// <summary>
	/// Maps guild buildings and large production buildings to fixed slots 0 to 8 of the guild
	/// building sheet; any other name gives null.
	/// </summary>
	public Sprite Get_GuildBuildIcon(EBuildName eName)
	{
		switch (eName)
		{
		case EBuildName.WORLD_GUILD_MAIN:
			return m_asprIcon8[0][0];
		case EBuildName.WORLD_GUILD_DOMESTIC:
			return m_asprIcon8[0][1];
		case EBuildName.WORLD_GUILD_WAR:
			return m_asprIcon8[0][2];
		case EBuildName.WORLD_GUILD_WAREHOUSE:
			return m_asprIcon8[0][3];
		case EBuildName.WORLD_GUILD_SAVE_ARMY:
			return m_asprIcon8[0][4];
		case EBuildName.WORLD_BIG_PRODUCT_FOOD:
			return m_asprIcon8[0][5];
		case EBuildName.WORLD_BIG_PRODUCT_WOOD:
			return m_asprIcon8[0][6];
		case EBuildName.WORLD_BIG_PRODUCT_STONE:
			return m_asprIcon8[0][7];
		case EBuildName.WORLD_BIG_PRODUCT_IRON:
			return m_asprIcon8[0][8];
		default:
			return null;
		}
	}

	/// <summary>
	/// Returns a number in the NORMAL icon set for a resource item; unlisted items return 0, the
	/// same as STAMINA.
	/// </summary>
	public int Get_ResIconPos(EResItem eRes)
	{
		switch (eRes)
		{
		case EResItem.STAMINA:
			return 0;
		case EResItem.FOOD:
			return 1;
		case EResItem.WOOD:
			return 2;
		case EResItem.STONE:
			return 3;
		case EResItem.IRON:
			return 4;
		case EResItem.REVERT_CASHPOINT:
			return 5;
		case EResItem.CASHPOINT:
			return 6;
		case EResItem.SILVER:
			return 49;
		case EResItem.GUILD_POINT:
			return 27;
		case EResItem.GIVE_POINT:
			return 26;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Returns a number in the SHOP_USERSKILL numbering, which Get_Icon later splits into page and
	/// position; several coupon kinds share 354.
	/// </summary>
	public int Get_ExpendabilityItemIconPos(EExpendabilityItem eItem)
	{
		switch (eItem)
		{
		case EExpendabilityItem.USER_EXP:
			return 0;
		case EExpendabilityItem.BUILD_MOVE:
			return 172;
		case EExpendabilityItem.EMPEROR_SWORD:
			return 246;
		case EExpendabilityItem.NICK_NAME_CHANGE:
			return 239;
		case EExpendabilityItem.PROFILE_CHANGE:
			return 240;
		case EExpendabilityItem.MOVE_CASTLE_RANDOM:
			return 236;
		case EExpendabilityItem.MOVE_CASTLE_AREA:
			return 237;
		case EExpendabilityItem.MOVE_CASTLE:
			return 238;
		case EExpendabilityItem.CORPS_RETURN:
			return 241;
		case EExpendabilityItem.CORPS_RETURN_3SEC:
			return 242;
		case EExpendabilityItem.USER_STUDY_INIT:
			return 252;
		case EExpendabilityItem.BLUE_BEAD:
			return 253;
		case EExpendabilityItem.RED_BEAD:
			return 257;
		case EExpendabilityItem.RAINBOW_BEAD:
			return 261;
		case EExpendabilityItem.ADD_GEN:
			return 266;
		case EExpendabilityItem.ADD_CP:
			return 265;
		case EExpendabilityItem.TREA_ENCHANT:
			return 267;
		case EExpendabilityItem.RALLY_RETURN:
			return 316;
		case EExpendabilityItem.ADD_WARCP:
			return 329;
		case EExpendabilityItem.SPEED_UP_ALL:
			return 173;
		case EExpendabilityItem.SPEED_UP_BUILD:
			return 179;
		case EExpendabilityItem.SPEED_UP_MAKEARMY:
			return 218;
		case EExpendabilityItem.SPEED_UP_STUDY:
			return 224;
		case EExpendabilityItem.SPEED_UP_CURE:
			return 230;
		case EExpendabilityItem.SPEED_UP_MOVE:
			return 266;
		case EExpendabilityItem.WORLD_LINK:
			return 354;
		case EExpendabilityItem.LUCK_COUPON:
			return 354;
		case EExpendabilityItem.LOTTERY_COUPON:
			return 354;
		case EExpendabilityItem.OLD_COUPON:
			return 354;
		case EExpendabilityItem.JACKPOT_ITEM:
			return 354;
		case EExpendabilityItem.WHEEL_COUPON:
			return 354;
		case EExpendabilityItem.VIP_POINT:
			return 141;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Buff slot 0 takes its icon from shop table entry 55, so it follows that data. Slots 1 to 12
	/// use fixed numbers, and anything else gives 0.
	/// </summary>
	public int Get_BuffIconPos(int eItem)
	{
		switch (eItem)
		{
		case 0:
			return m_pTool.m_apShop[55].nIcon;
		case 1:
			return 245;
		case 2:
			return 145;
		case 3:
			return 185;
		case 4:
			return 190;
		case 5:
			return 194;
		case 6:
			return 197;
		case 7:
			return 200;
		case 8:
			return 203;
		case 9:
			return 206;
		case 10:
			return 209;
		case 11:
			return 212;
		case 12:
			return 215;
		default:
			return 0;
		}
	}

	public Sprite Get_BagItemIcon(Bag_Item_Data pData)
	{
		return Get_ItemKindIcon(pData.m_eItemKind, pData.m_nIdx);
	}

	/// <summary>
	/// Converts an item kind and index to an icon number through the mapping methods above, then to
	/// a sprite through Get_Icon. Unlisted army types and kinds return null.
	/// </summary>
	public Sprite Get_ItemKindIcon(EItemKind eKind, int nIdx)
	{
		switch (eKind)
		{
		case EItemKind.RESITEM:
			return Get_Icon(EIcon.NORMAL, Get_ResIconPos((EResItem)nIdx));
		case EItemKind.EXPENDABILITYITEM:
			return Get_Icon(EIcon.SHOP_USERSKILL, Get_ExpendabilityItemIconPos((EExpendabilityItem)nIdx));
		case EItemKind.ARMY:
			switch ((EArmyType)nIdx)
			{
			case EArmyType.NEAR_ARMY:
				return Get_Icon(EIcon.SHOP_USERSKILL, 24);
			case EArmyType.CAVALRY:
				return Get_Icon(EIcon.SHOP_USERSKILL, 27);
			case EArmyType.ARCHER:
				return Get_Icon(EIcon.SHOP_USERSKILL, 34);
			case EArmyType.WIZARD:
				return Get_Icon(EIcon.SHOP_USERSKILL, 35);
			}
			break;
		case EItemKind.GENERAL:
			return Get_Icon(EIcon.SHOP_USERSKILL, 146);
		case EItemKind.TREASURE:
			// Treasure index 0 uses a fixed shop icon; other indices read shIcon from the treasure
			// table and look it up in the TR set.
			if (nIdx == 0)
			{
				return Get_Icon(EIcon.SHOP_USERSKILL, 159);
			}
			return Get_Icon(EIcon.TR, m_pTool.m_apTr[nIdx].shIcon);
		case EItemKind.BUFF:
			return Get_Icon(EIcon.SHOP_USERSKILL, Get_BuffIconPos(nIdx));
		case EItemKind.SHOP:
			return Get_Icon(EIcon.SHOP_USERSKILL, m_pTool.m_apShop[nIdx].nIcon);
		}
		return null;
	}

	/// <summary>
	/// Expects at least two images: slot 0 gets a cleared sprite and its native size, slot 1 shows
	/// the general's card art, and an optional slot 2 is hidden. A negative nIdx hides the art.
	/// Returns the height of slot 0 after resizing.
	/// </summary>
	public float Set_GenCard(Image[] aimgCard, int nIdx)
	{
		if (aimgCard.Length > 2)
		{
			aimgCard[2].gameObject.SetActive(value: false);
		}
		if (nIdx < 0)
		{
			aimgCard[0].sprite = null;
			aimgCard[0].SetNativeSize();
			aimgCard[1].gameObject.SetActive(value: false);
			return aimgCard[0].rectTransform.sizeDelta.y;
		}
		TGeneralData tGeneralData = m_pTool.m_apGen[nIdx];
		aimgCard[0].sprite = null;
		aimgCard[1].sprite = Get_GenCard(tGeneralData.shImgIdx);
		// The art image is hidden when Get_GenCard finds no sprite for the general's image number.
		aimgCard[1].gameObject.SetActive(aimgCard[1].sprite != null);
		aimgCard[0].SetNativeSize();
		return aimgCard[0].rectTransform.sizeDelta.y;
	}

	/// <summary>
	/// Six cards per page, so number 13 gives page 2, position 1, and GenIllust/2_card is loaded on
	/// first use. Pages beyond the 34 allocated, or positions past a page's end, return null.
	/// </summary>
	public Sprite Get_GenCard(int nImgNo)
	{
		int nPage = nImgNo / 6;
		int nPos = nImgNo % 6;
		if (nPage > m_asprGenCard.Length - 1)
		{
			return null;
		}
		// The loaded page is stored, so each page is read once until LoadResource reallocates the
		// array.
		if (m_asprGenCard[nPage] == null)
		{
			m_asprGenCard[nPage] = m_pUtil.LoadSpriteAll($"GenIllust/{nPage}_card");
		}
		if (nPos > m_asprGenCard[nPage].Length - 1)
		{
			return null;
		}
		return m_asprGenCard[nPage][nPos];
	}

	/// <summary>
	/// Returns the first edge sprite whatever eGrade is.
	/// </summary>
	public Sprite Get_GenCard_Edge(EGrade eGrade)
	{
		return m_asprGenEdge[0];
	}

	/// <summary>
	/// One hundred icons per page across three pages, so 215 gives icon 15 from
	/// GenIllust/2_gen_icon, loaded once on first use.
	/// </summary>
	public Sprite Get_GenIcon(int nImgNo)
	{
		int nPage = nImgNo / 100;
		nImgNo %= 100;
		if (nPage > m_asprGenSmall.Length - 1)
		{
			return null;
		}
		if (m_asprGenSmall[nPage] == null)
		{
			m_asprGenSmall[nPage] = m_pUtil.LoadSpriteAll($"GenIllust/{nPage}_gen_icon");
		}
		if (nImgNo > m_asprGenSmall[nPage].Length - 1)
		{
			return null;
		}
		return m_asprGenSmall[nPage][nImgNo];
	}

	/// <summary>
	/// Numbers past the end fall back to illustration 0.
	/// </summary>
	public Sprite Get_ArmyIllust(int nImgNo)
	{
		if (m_asprArmyIllust.Length - 1 < nImgNo)
		{
			nImgNo = 0;
		}
		return m_asprArmyIllust[nImgNo];
	}

	/// <summary>
	/// -2 selects icon 34, values 0 to 7 select 37 to 44 (3 gives 40), and any other value keeps
	/// 36, all from the first NORMAL sheet.
	/// </summary>
	public Sprite Get_GenBeadIcon(int nValue)
	{
		int nIconNo = 36;
		switch (nValue)
		{
		case -2:
			nIconNo = 34;
			break;
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
			nIconNo = 36 + (nValue + 1);
			break;
		}
		return m_asprIcon0[0][nIconNo];
	}

	/// <summary>
	/// The color is always applied; with isColor the sprite and scale are left as they are.
	/// Otherwise the emperor gets outline 0 at 1.2 scale, the listed high ranks outline 1 at 1.2,
	/// the listed low ranks outline 2 at 1.05, and NONE changes neither.
	/// </summary>
	public void Set_ProFileOutLineImg(Image imgOutline, EAtkCastleUserGrade eACGrade = EAtkCastleUserGrade.NONE, bool isColor = false)
	{
		imgOutline.color = m_acolAtkCastleProfileOutline[(int)eACGrade];
		if (isColor)
		{
			return;
		}
		switch (eACGrade)
		{
		case EAtkCastleUserGrade.NONE:
			break;
		case EAtkCastleUserGrade.EMPEROR:
			imgOutline.sprite = m_asprProfileOutline[0];
			imgOutline.transform.localScale = Vector3.one * 1.2f;
			break;
		case EAtkCastleUserGrade.COMMANDER:
		case EAtkCastleUserGrade.MINISTER:
		case EAtkCastleUserGrade.PYOKI:
		case EAtkCastleUserGrade.SAKONG:
		case EAtkCastleUserGrade.KEOKI:
		case EAtkCastleUserGrade.TAEWI:
		case EAtkCastleUserGrade.WI:
		case EAtkCastleUserGrade.SADO:
			imgOutline.sprite = m_asprProfileOutline[1];
			imgOutline.transform.localScale = Vector3.one * 1.2f;
			break;
		case EAtkCastleUserGrade.TRAITOR:
		case EAtkCastleUserGrade.SLAVE:
		case EAtkCastleUserGrade.PRISONER:
		case EAtkCastleUserGrade.SERVANT:
		case EAtkCastleUserGrade.THIEF:
		case EAtkCastleUserGrade.BEGGAR:
		case EAtkCastleUserGrade.FOOL:
		case EAtkCastleUserGrade.CLOWN:
			imgOutline.sprite = m_asprProfileOutline[2];
			imgOutline.transform.localScale = Vector3.one * 1.05f;
			break;
		}
	}

	/// <summary>
	/// Index ranges decide the source: user indices 0 to 99 and guild indices up to 1000000 are
	/// drawn from icon sheets, while larger ones name an image fetched by ProfileLoad.
	/// </summary>
	public void Set_ProFileImg(long lIdx, bool bGuild, Image imgBg, Image imgMark = null, RectTransform rtfEffParent = null, OneParamDelegate pCB = null)
	{
		// For a custom image, a loaded entry is applied at once and the method returns. A pending
		// entry with the same key takes the new target and callback through Set_EndCB and returns.
		// Otherwise a new entry is queued, the loader starts if it is idle, and execution falls
		// through to draw a built-in image now.
		if ((!bGuild && lIdx > 99) || (bGuild && lIdx > 1000000))
		{
			for (int i = m_listProfileImg.Count - 1; i > -1; i--)
			{
				ProfileImg profileImg = m_listProfileImg[i];
				// Entries are keyed by both index and guild flag, since the same number can name a
				// user image and a guild image.
				if (profileImg.m_lImgIdx == lIdx && profileImg.m_bGuildMark == bGuild)
				{
					if (imgBg != null)
					{
						imgBg.sprite = profileImg.m_sprImg;
						imgBg.color = Color.white;
						imgBg.SetNativeSize();
					}
					if (imgMark != null)
					{
						imgMark.gameObject.SetActive(value: false);
					}
					if (rtfEffParent != null && imgMark != null)
					{
						imgMark.gameObject.SetActive(value: false);
					}
					if (pCB != null)
					{
						pCB(profileImg);
					}
					return;
				}
			}
			for (int i = m_listIdleProfileImg.Count - 1; i > -1; i--)
			{
				ProfileImg profileImg2 = m_listIdleProfileImg[i];
				if (profileImg2.m_lImgIdx == lIdx && profileImg2.m_bGuildMark == bGuild)
				{
					if (imgMark != null)
					{
						imgMark.gameObject.SetActive(value: false);
					}
					if (rtfEffParent != null && imgMark != null)
					{
						imgMark.gameObject.SetActive(value: false);
					}
					profileImg2.Set_EndCB(imgBg);
					profileImg2.Set_EndCB(pCB);
					return;
				}
			}
			ProfileImg profileImg3 = new ProfileImg(lIdx, bGuild, imgBg);
			profileImg3.Set_EndCB(pCB);
			m_listIdleProfileImg.Add(profileImg3);
			if (!bProfileCoroutine)
			{
				m_pMgr.StartCoroutine(ProfileLoad());
			}
		}
		if (!bGuild)
		{
			if (lIdx < 100)
			{
				// User profile icons are offset by one, so index 5 shows sheet icon 6; custom user
				// images show icon 1.
				imgBg.sprite = m_pRes.Get_Icon(EIcon.USER_PROFILE, (int)lIdx + 1);
			}
			else
			{
				imgBg.sprite = m_pRes.Get_Icon(EIcon.USER_PROFILE, 1);
			}
			imgBg.SetNativeSize();
		}
		else
		{
			if (!(imgBg != null))
			{
				return;
			}
			// A guild index packs three parts as color*10000 + background*100 + mark, so 30512
			// gives color 3, background 5, mark 12. Custom guild images use zeros for all three
			// parts in the drawn placeholder.
			int nColor = (int)(lIdx / 10000);
			int nBg = (int)(lIdx % 10000 / 100);
			int nMark = (int)(lIdx % 100);
			if (lIdx > 1000000)
			{
				nColor = 0;
				nBg = 0;
				nMark = 0;
			}
			imgBg.color = m_pRes.m_colGuildFlag[nColor];
			imgBg.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK_BG, nBg);
			imgBg.SetNativeSize();
			if (imgMark != null)
			{
				imgMark.sprite = m_pRes.Get_Icon(EIcon.GUILD_MARK, nMark);
				imgMark.gameObject.SetActive(value: true);
				imgMark.SetNativeSize();
				// The mark is centered on the background, and the effect parent, when given, is
				// moved to the same place.
				imgMark.transform.position = imgBg.transform.position;
				imgMark.SetNativeSize();
			}
			if (rtfEffParent != null)
			{
				rtfEffParent.position = imgBg.transform.position;
			}
		}
	}

	/// <summary>
	/// Built-in indices have no entry, so they return at once. A loaded entry has its texture
	/// destroyed and is dropped; otherwise a matching pending entry is removed from the queue so
	/// that ProfileLoad skips it.
	/// </summary>
	public void RemoveProfile(long lIdx, bool bGuildMark)
	{
		if ((!bGuildMark && lIdx < 100) || (bGuildMark && lIdx < 1000001))
		{
			return;
		}
		for (int i = m_listProfileImg.Count - 1; i > -1; i--)
		{
			ProfileImg profileImg = m_listProfileImg[i];
			if (profileImg.m_lImgIdx == lIdx && profileImg.m_bGuildMark == bGuildMark)
			{
				Object.Destroy(profileImg.m_sprImg.texture);
				m_listProfileImg.Remove(profileImg);
				return;
			}
		}
		for (int i = m_listIdleProfileImg.Count - 1; i > -1; i--)
		{
			ProfileImg profileImg2 = m_listIdleProfileImg[i];
			if (profileImg2.m_lImgIdx == lIdx && profileImg2.m_bGuildMark == bGuildMark)
			{
				m_listIdleProfileImg.Remove(profileImg2);
				break;
			}
		}
	}

	/// <summary>
	/// Works through the pending queue one entry every 0.1 seconds until it is empty, then clears
	/// the running flag so the next request starts a new run.
	/// </summary>
	public IEnumerator ProfileLoad()
	{
		bProfileCoroutine = true;
		while (m_listIdleProfileImg.Count > 0)
		{
			yield return new WaitForSeconds(0.1f);
			// The queue is checked again after the wait, since RemoveProfile may have emptied it
			// in the meantime.
			if (m_listIdleProfileImg.Count == 0)
			{
				break;
			}
			ProfileImg pImg = m_listIdleProfileImg[0];
			// Images are cached under the base path as ico/<index>.png; a cached file is decoded
			// without a network request.
			string strPath = m_pUtil.GetBasePath() + "ico/" + pImg.m_lImgIdx + ".png";
			if (File.Exists(strPath))
			{
				byte[] data = File.ReadAllBytes(strPath);
				Texture2D texture = new Texture2D(2, 2, TextureFormat.RGBA4444, mipChain: false);
				texture.LoadImage(data);
				m_listIdleProfileImg.Remove(pImg);
				m_listProfileImg.Add(pImg);
				pImg.Set_Img(Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f));
				continue;
			}
			// Guild marks and user icons come from different base URLs but use the same
			// <index>.png naming.
			string strUrl = (pImg.m_bGuildMark ? UtilClass.GUILD_URL : UtilClass.USER_ICON_URL) + pImg.m_lImgIdx + ".png";
			WWW www = new WWW(strUrl);
			yield return www;
			// A failed download drops the entry from the queue, so it is only retried when
			// Set_ProFileImg requests it again.
			if (!string.IsNullOrEmpty(www.error))
			{
				m_listIdleProfileImg.Remove(pImg);
				www.Dispose();
				continue;
			}
			// The downloaded bytes are written to the cache path so later loads read them from
			// disk.
			File.WriteAllBytes(strPath, www.bytes);
			m_listIdleProfileImg.Remove(pImg);
			m_listProfileImg.Add(pImg);
			pImg.Set_Img(Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100f));
			www.Dispose();
		}
		bProfileCoroutine = false;
		yield return null;
	}

	/// <summary>
	/// Fills sprBanner for each popup slot with a nonzero image index, pacing slots 0.1 seconds
	/// apart. The cache file is keyed by slot number, not image index, so isImgUpdate forces a
	/// fresh download that overwrites it. On a download error the slot's banner is left unchanged.
	/// </summary>
	public IEnumerator PopUpImgLoad()
	{
		for (int i = 0; i < m_pUser.m_pDay_PopUp.nPopUpCnt; i++)
		{
			yield return new WaitForSeconds(0.1f);
			if (m_pUser.m_pDay_PopUp.sInfo[i].lImgIdx != 0L)
			{
				string path = m_pUtil.GetBasePath() + "ico/PopUp_" + i + ".jpg";
				if (File.Exists(path) && !m_pUser.m_pDay_PopUp.sInfo[i].isImgUpdate)
				{
					byte[] data = File.ReadAllBytes(path);
					Texture2D texture2D = new Texture2D(2, 2, TextureFormat.RGBA4444, mipChain: false);
					texture2D.LoadImage(data);
					m_pUser.m_pDay_PopUp.sInfo[i].sprBanner = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), 100f);
					continue;
				}
				string url = UtilClass.POPUP_URL + m_pUser.m_pDay_PopUp.sInfo[i].lImgIdx + ".jpg";
				WWW www = new WWW(url);
				yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					www.Dispose();
					continue;
				}
				File.WriteAllBytes(path, www.bytes);
				m_pUser.m_pDay_PopUp.sInfo[i].sprBanner = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100f);
				www.Dispose();
			}
		}
		yield return null;
	}
}

/*
 * Fills one row of a user stats list from an EUserValue. Set_Data looks up the localized name,
 * unit format and effect values through m_pStr and m_pMula, then formats the value text by
 * category. Six expandable rows have an arrow: the four troop-count maxima and the two
 * food-production values. Clicking the arrow runs ClickArrowDown, which toggles m_bScaleUP, writes
 * the matching flag into the current Inter_User_GameInfo screen's mode arrays, and asks that
 * screen to rebuild its list. SetColor later reads those same flag arrays back to highlight rows
 * or to collapse a header row to a name-only label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UserGameInfoList_Item : Mgr
{
	[SerializeField]
	private Text	m_txtName;

	[SerializeField]
	private Text	m_txtValue;

	[SerializeField]
	private Image	m_imgArrow;

	[SerializeField]
	private Image	m_imgBG;

	[SerializeField]
	private Image	m_imgValueBG;

	/// <summary>
	/// Expanded state of this row. SetListArmyModeON and SetListDomesticModeON flip it and copy it
	/// into the parent screen's mode arrays, so the two must stay in step.
	/// </summary>
	public bool		m_bScaleUP;

	public EUserValue m_eUserValue;

	public void Set_Data(EUserValue eValue)
	{
		m_eUserValue = eValue;

		SetArrow();
		
		// Get_UserInfoEffValue fills this buffer. The branches below read index 0 as the base
		// value and index 1 as the added part shown after " + ".
		long[] alTempData = new long[5];
		string strUnit = m_pStr.Get_Unit(m_pStr.GetUserValueUnitPos(eValue));
		m_pMula.Get_UserInfoEffValue(eValue, alTempData);

		m_txtName.text = m_pStr.Get_UserValueName(eValue);

		m_txtValue.color = Get_TxtColor(eValue);

		switch(eValue)
		{
		case EUserValue.POWER_RANK:
			{
				// A rank of zero or below does not show the number; it shows a fixed text built
				// with an interface message instead.
				if(0 >= alTempData[0])
				{
					m_txtValue.text = new StringBuilder().AppendFormat("1000{0}", m_pStr.Get_InterMsg(92)).ToString();
				}
				else
				{
					m_txtValue.text = new StringBuilder().AppendFormat(strUnit, alTempData[0]).ToString();
				}
			}
			break;
		case EUserValue.TOTAL_GENCNT:
		case EUserValue.STAR5_GENCNT:
		case EUserValue.STAR4_GENCNT:
		case EUserValue.STAR3_GENCNT:
		{
			m_txtValue.text = new StringBuilder().AppendFormat(strUnit, alTempData[0]).ToString();
		}
			break;
		case EUserValue.ENEMY_USER_DAMAGE:
		case EUserValue.MY_USER_DAMAGE:
		case EUserValue.SIEGE_WIN:
		case EUserValue.SIEGE_LOSE:
		case EUserValue.DEF_SIEGE_WIN:
		{
			m_txtValue.text = m_pUtil.CommaValue(alTempData[0]);
		}
			break;
		case EUserValue.STAMINA_SPEED:
			{
				// The unit format is applied to the added value at index 1, not the base. The
				// result is then wrapped as "1/" followed by that text in green.
				StringBuilder temp = new StringBuilder().AppendFormat(strUnit, alTempData[1]);

				m_txtValue.text = new StringBuilder().AppendFormat("1/<color=#00ff00>{0}</color>", temp).ToString();
			}
			break;
		case EUserValue.NEAR_ARMY_FAR_ATK:
		case EUserValue.CAVALRY_FAR_ATK:
			{
				StringBuilder Temp = new StringBuilder();
				Temp.AppendFormat("<color=#00ff00> + {0}</color>", alTempData[1]);

				m_txtValue.text = Temp.ToString();
			}
			break;
		// Values that Cipher marks with 1 are scaled by 0.1 before formatting, and that digit
		// count is passed to CommaValue. For example, a base of 125 and a bonus of 30 become 12.5
		// and 3.0 before the unit format is applied.
		default:
		{
			int nCipher = Cipher(eValue);
			decimal dDec1 = alTempData[0];
			decimal dDec2 = alTempData[1];
			if(nCipher > 0)
			{
				dDec1 *= 0.1m;
				dDec2 *= 0.1m;
			}

			string strValue1 = new StringBuilder().AppendFormat(strUnit, m_pUtil.CommaValue(dDec1, nCipher)).ToString();
			string strValue2 = new StringBuilder().AppendFormat(strUnit, m_pUtil.CommaValue(dDec2, nCipher)).ToString();

			StringBuilder sbTemp = new StringBuilder();
			// The base part is shown only when it is positive. The green bonus part is shown when
			// the base is zero or below, or when the bonus is positive. So base 0 with bonus 0
			// shows only a green " + 0", and base 50 with bonus 0 shows just the base.
			if(alTempData[0] > 0)
			{
				sbTemp.Append(strValue1);
			}

			if(alTempData[0] < 1 || alTempData[1] > 0)
			{
				sbTemp.AppendFormat("<color=#00ff00> + {0}</color>", strValue2);
			}

			m_txtValue.text = sbTemp.ToString();
		}
			break;
		}
	}

	/// <summary>
	/// Use this overload when the display string is already built. It skips value lookup and
	/// Get_TxtColor, so the text keeps whatever color it had before.
	/// </summary>
	public void Set_Data(EUserValue eValue, string strValue, OneParamDelegate pCB = null)
	{
		m_eUserValue = eValue;
		
		SetArrow();

		m_txtName.text = m_pStr.Get_UserValueName(eValue);

		m_txtValue.text = strValue;
	}

	/// <summary>
	/// Only the six expandable rows show the arrow, rotated 180 degrees; every other value hides
	/// it. The null checks allow rows with no arrow image assigned.
	/// </summary>
	private void SetArrow()
	{
		switch(m_eUserValue)
		{
		case EUserValue.NEAR_ARMY_CNT_MAX:
		case EUserValue.CAVALRY_CNT_MAX:
		case EUserValue.ARCHER_CNT_MAX:
		case EUserValue.WIZARD_CNT_MAX:
		case EUserValue.PRODUCT_FOOD:
		case EUserValue.WORLD_PRODUCT_FOOD:
			if(null != m_imgArrow)
			{
				m_imgArrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
				m_imgArrow.gameObject.SetActive(true);
			}
			break;
		default:
			if(null != m_imgArrow)
			{
				m_imgArrow.gameObject.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Checked every frame, so the stamina-speed row keeps its value background active.
	/// </summary>
	void Update()
	{
		if(EUserValue.STAMINA_SPEED == m_eUserValue)
		{
			m_imgValueBG.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Needs at least four army flags and two domestic flags, in the slot order ClickArrowDown
	/// uses. Each army header starts a block of ten consecutive EUserValue entries, and each food
	/// header starts a block of four.
	/// </summary>
	public void SetColor(bool[] bModeArmy, bool[] bModeDomestic)
	{
		for(int i = 0; i < 69; i++)
		{
			m_imgBG.color = Color.white;
		}

		SetColorRed(bModeArmy[0], 10, EUserValue.NEAR_ARMY_CNT_MAX);
		SetColorRed(bModeArmy[1], 10, EUserValue.CAVALRY_CNT_MAX);
		SetColorRed(bModeArmy[2], 10, EUserValue.ARCHER_CNT_MAX);
		SetColorRed(bModeArmy[3], 10, EUserValue.WIZARD_CNT_MAX);
		
		SetColorRed(bModeDomestic[0], 4, EUserValue.PRODUCT_FOOD);
		SetColorRed(bModeDomestic[1], 4, EUserValue.WORLD_PRODUCT_FOOD);
	}

	/// <summary>
	/// With the mode on, the value background is shown for any row whose value lies in eValueStart
	/// through eValueStart + nArrayCnt - 1; for example, start N with count 10 covers N to N+9.
	/// With the mode off, only the header row changes: its background is hidden, its name is
	/// replaced by its own label plus a suffix message, and its value is cleared.
	/// </summary>
	public void SetColorRed(bool bModeON, int nArrayCnt, EUserValue eValueStart)
	{
		if(true == bModeON)
		{
			for(int i = 0; i < nArrayCnt; i++)
			{
				if((int)(eValueStart + i) == (int)m_eUserValue)
				{
					m_imgValueBG.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if(eValueStart == m_eUserValue)
			{
				m_imgValueBG.gameObject.SetActive(false);
				switch(m_eUserValue)
				{
				case EUserValue.NEAR_ARMY_CNT_MAX:	m_txtName.text = m_pStr.Get_InterMsg(19);	break;
				case EUserValue.CAVALRY_CNT_MAX:	m_txtName.text = m_pStr.Get_InterMsg(20);	break;
				case EUserValue.ARCHER_CNT_MAX:		m_txtName.text = m_pStr.Get_InterMsg(21);	break;
				case EUserValue.WIZARD_CNT_MAX:		m_txtName.text = m_pStr.Get_InterMsg(22);	break;
				case EUserValue.PRODUCT_FOOD:		m_txtName.text = m_pStr.Get_InterMsg(121);	break;
				case EUserValue.WORLD_PRODUCT_FOOD:	m_txtName.text = m_pStr.Get_InterMsg(289);	break;
				}
				
				m_txtName.text += " ";
				m_txtName.text += m_pStr.Get_InterMsg(748);

				m_txtValue.text = string.Empty;

			}

		}
	}

	/// <summary>
	/// Returns 1 for values that Set_Data's default branch scales by 0.1 and passes to CommaValue
	/// with that digit count. The listed ranks, counts and productions return 0 and are passed
	/// unscaled.
	/// </summary>
	private int Cipher(EUserValue eValue)
	{
		switch(eValue)
		{
		case EUserValue.POWER_RANK:
		case EUserValue.POWER:
		case EUserValue.ENEMY_USER_DAMAGE:
		case EUserValue.MY_USER_DAMAGE:
		case EUserValue.SIEGE_WIN:
		case EUserValue.SIEGE_LOSE:
		case EUserValue.DEF_SIEGE_WIN:
		case EUserValue.TOTAL_GENCNT:
		case EUserValue.STAR5_GENCNT:
		case EUserValue.STAR4_GENCNT:
		case EUserValue.STAR3_GENCNT:
		case EUserValue.WORLD_CORPS_CNT:
		case EUserValue.MOVE_SPEED:
		case EUserValue.NEAR_ARMY_CNT_MAX:
		case EUserValue.CAVALRY_CNT_MAX:
		case EUserValue.PRODUCT_FOOD:
		case EUserValue.PRODUCT_WOOD:
		case EUserValue.PRODUCT_STONE:
		case EUserValue.PRODUCT_IRON:
		case EUserValue.STAMINA_SPEED:
		case EUserValue.INJURE_CNT_MAX:
		case EUserValue.ARCHER_CNT_MAX:
		case EUserValue.WIZARD_CNT_MAX:
			return 0;
		default:
			return 1;
		}
	}

	/// <summary>
	/// MY_USER_DAMAGE and SIEGE_LOSE are red. ENEMY_USER_DAMAGE, SIEGE_WIN and DEF_SIEGE_WIN are
	/// green. Every other value is white.
	/// </summary>
	private Color Get_TxtColor(EUserValue eValue)
	{
		switch(eValue)
		{
		case EUserValue.MY_USER_DAMAGE:
		case EUserValue.SIEGE_LOSE:
			return Color.red;
		case EUserValue.ENEMY_USER_DAMAGE:
		case EUserValue.SIEGE_WIN:
		case EUserValue.DEF_SIEGE_WIN:
			return Color.green;
		default:
			return Color.white;
		}
	}
	
	/// <summary>
	/// Maps this row to its slot in the parent screen's army or domestic flag array. The list
	/// rebuild runs even for rows outside the six expandable ones.
	/// </summary>
	public void ClickArrowDown()
	{
		switch(m_eUserValue)
		{
		case EUserValue.NEAR_ARMY_CNT_MAX:
			SetListArmyModeON(0);
			break;
		case EUserValue.CAVALRY_CNT_MAX:
			SetListArmyModeON(1);
			break;
		case EUserValue.ARCHER_CNT_MAX:
			SetListArmyModeON(2);
			break;
		case EUserValue.WIZARD_CNT_MAX:
			SetListArmyModeON(3);
			break;
		case EUserValue.PRODUCT_FOOD:
			SetListDomesticModeON(0);
			break;
		case EUserValue.WORLD_PRODUCT_FOOD:
			SetListDomesticModeON(1);
			break;
		}

		m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().Set_List();
	}

	/// <summary>
	/// ClickArrowDown passes slots 0 to 3. The toggled state goes both to m_abArmyMode and to
	/// ClickArrowArmy on the current interface.
	/// </summary>
	public void SetListArmyModeON(int nIdx)
	{
		if(false == m_bScaleUP)
		{
			m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().m_abArmyMode[nIdx] = true;
			m_bScaleUP = true;
		}
		else
		{
			m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().m_abArmyMode[nIdx] = false;
			m_bScaleUP = false;
		}

		m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().ClickArrowArmy(nIdx, m_bScaleUP);
	}

	/// <summary>
	/// Same toggle for m_abDomesticMode and ClickArrowDomestic; ClickArrowDown passes 0 or 1.
	/// </summary>
	public void SetListDomesticModeON(int nIdx)
	{
		if(false == m_bScaleUP)
		{
			m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().m_abDomesticMode[nIdx] = true;
			m_bScaleUP = true;
		}
		else
		{
			m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().m_abDomesticMode[nIdx] = false;
			m_bScaleUP = false;
		}

		m_pInter.m_tfNowInter.GetComponent<Inter_User_GameInfo>().ClickArrowDomestic(nIdx, m_bScaleUP);
	}

	/// <summary>
	/// Replaces the rotation set by SetArrow. Unlike SetArrow, it has no null check on m_imgArrow.
	/// </summary>
	public void RotateArrow(Quaternion qRot)
	{
		m_imgArrow.transform.rotation = qRot;
	}
	
}

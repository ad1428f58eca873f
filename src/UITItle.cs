using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title bar shared by the screens and list rows: a caption over a background plate. The prefab
/// wires the text and the plate; either may be left empty.
/// </summary>
public class UITItle : Mgr
{
	[SerializeField]
	private Text	m_txtTitle;
	[SerializeField]
	private Image	m_imgBg;

	public void Set_Title(string strTitle)
	{
		if (m_txtTitle != null)
		{
			m_txtTitle.text = strTitle;
		}
	}

	public void Set_BgColor(Color color)
	{
		if (m_imgBg != null)
		{
			m_imgBg.color = color;
		}
	}

	public void Set_TextColor(Color color)
	{
		if (m_txtTitle != null)
		{
			m_txtTitle.color = color;
		}
	}
}

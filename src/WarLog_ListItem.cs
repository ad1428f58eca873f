/*
 * Sets one war log line, sizes its text box to the text's preferred height, and returns that
 * height for the caller's layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarLog_ListItem : Mgr 
{
	[SerializeField]
	private Text m_txtLog;

	public float Set_Data(string strLog)
	{
		m_txtLog.text = strLog;
		m_txtLog.rectTransform.sizeDelta = new Vector2(m_txtLog.rectTransform.sizeDelta.x, m_txtLog.preferredHeight);
		this.transform.localScale = Vector3.one;

		return m_txtLog.preferredHeight;
	}

}

/*
 * A full-screen commander illustration. Set_Data loads the sprite from the table's image index,
 * sizes it to the sprite and shows the object, then a coroutine puts a screenshot on the
 * background. CloseBtn removes the center interface.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GenIllust : Mgr
{
	[SerializeField]	SUI					m_sUI;
	//====================================

	//====================================
	public void Set_Data(int nIdx)
	{
		m_sUI.imgIllust.sprite			= m_pUtil.LoadSprite(string.Format("GenIllust/Illust/{0}", m_pTool.m_apGen[nIdx].shImgIdx));
		m_sUI.imgIllust.SetNativeSize();
		gameObject.SetActive(true);
		StartCoroutine(SreenshotSet());
	}

	IEnumerator SreenshotSet()
	{
		// Waits until the frame has finished rendering before asking for the screenshot.
		yield return new WaitForEndOfFrame();
		Image imgBg = this.gameObject.GetComponent<Image>();
		imgBg.sprite = m_pUtil.Get_Screenshot();
	}
	//===================

	//===================
	public void CloseBtn()
	{
		m_pMsg.Destroy_CenterInter();
	}
	//===================

	//===================
	[System.Serializable]
	struct SUI
	{
		public Image			imgIllust;
	}
}

/*
 * Plays a two-stage reveal for an obtained general, timed in real seconds. Start_Action fills the
 * card and label, stores a callback and enters mode 0, where an image over each list item fades
 * in. Update then moves to mode 1, which runs the callback, dims the background, shows the card
 * and fades out a flash image, and then to mode 2. CloseBtn hides the object only in mode 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gen_Compose_Get_Ani : Mgr {
	[SerializeField] SUI			m_sUI;
	float							m_fTime;
	int								m_nMode;
	NoParamDelegate					m_ResetCB;
	Color[]							m_aColor = { new Color(1f, 1f, 1f, 1), new Color(1f, 1f, 1f, 0) };
	/// <summary>	 초기화	</summary>
	public void Init() { gameObject.SetActive(false); }
	/// <summary>
	/// The card and label are filled here but stay hidden until mode 1; pCB runs once, when the
	/// fade-in ends.
	/// </summary>
	public void Start_Action(General pGetGen, NoParamDelegate pCB) {
		m_sUI.pGetGen.Set_GanData(pGetGen, false);
		m_sUI.txtLabel.text = new System.Text.StringBuilder().AppendFormat(m_pStr.Get_InterMsg(659), pGetGen.m_pTGen.strName).ToString();
		m_ResetCB						= pCB;
		Set_Mode(0);
	}
	void Set_Mode(int nMode) {
		// Both fades are timed from this stamp in real time, so a changed timeScale does not slow
		// them.
		m_fTime							= Time.realtimeSinceStartup;
		m_nMode							= nMode;
		switch (nMode) {
		case 0:
			m_sUI.imgBG.color			= new Color(0, 0, 0, 0);
			for (int i = m_sUI.asGen.Length - 1; - 1 < i; --i) {
				m_sUI.asGen[i].imgAni.transform.position = m_sUI.asGen[i].pGen.transform.position;
				m_sUI.asGen[i].imgAni.gameObject.SetActive(true);
				m_sUI.asGen[i].imgAni.color	= m_aColor[1];
			}
			m_sUI.pGetGen.gameObject.SetActive(false);
			m_sUI.txtLabel.gameObject.SetActive(false);
			m_sUI.objAureoleEff.SetActive(false);
			gameObject.SetActive(true);
			break;
		case 1:
			m_ResetCB.Invoke();
			m_sUI.imgBG.color								= new Color(0, 0, 0, 0.8f);
			for (int i = m_sUI.asGen.Length - 1; - 1 < i; --i) {
				m_sUI.asGen[i].imgAni.gameObject.SetActive(false);
				m_sUI.asGen[i].imgAni.color					= m_aColor[1];
			}
			m_sUI.imgBoom.color								= m_aColor[0];
			m_sUI.txtLabel.gameObject.SetActive(true);
			m_sUI.pGetGen.gameObject.SetActive(true);
			m_sUI.objAureoleEff.SetActive(true);
			break;
		case 2:
			m_sUI.imgBoom.color								= m_aColor[1];
			break;
		}
	}
	/// <summary>	 업데이트	</summary>
	void Update() {
		switch (m_nMode) {
		case 0:
			for (int i = m_sUI.asGen.Length - 1; - 1 < i; --i) {
				// Color.Lerp clamps t to 0..1, so alpha is 0.5 after half a second and exactly 1
				// after one second.
				m_sUI.asGen[i].imgAni.color							= Color.Lerp(m_aColor[1], m_aColor[0], Time.realtimeSinceStartup - m_fTime);
			}
			// Every image shares one t, so checking element 0 is enough; asGen must not be empty.
			if (m_sUI.asGen[0].imgAni.color.Equals(m_aColor[0])) Set_Mode(1);
			break;
		case 1:
			m_sUI.imgBoom.color										= Color.Lerp(m_aColor[0], m_aColor[1], Time.realtimeSinceStartup - m_fTime);
			// After one second the flash is fully transparent; mode 2 has no Update case.
			if (m_sUI.imgBoom.color.Equals(m_aColor[1])) Set_Mode(2);
			break;
		}
	}
	/// <summary>	 화면 배경 버튼	</summary>
	public void CloseBtn() {
		// Taps are ignored until both fades are done.
		if (2 > m_nMode) return;
		Init();
	}

	[System.Serializable] struct SResGen {
		public Select_Gen_List_Item			pGen;
		public Image						imgAni;
	}
	[System.Serializable] struct SUI {
		public Image						imgBG;
		public Image						imgBoom;
		public SResGen[]					asGen;
		public GameObject					objAureoleEff;
		public GenCard						pGetGen;
		public Text							txtLabel;
	}
}

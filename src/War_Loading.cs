/*
 * Spreads war setup over frames: activation sets step 1, and each Update runs one step and
 * advances the counter, through init, own troop loading and opposing troop loading, to the war
 * start.
 */
using UnityEngine;

public class War_Loading : Mgr {

	private int nProccess;

	public void Set_Active() {
		this.gameObject.SetActive(true);
		nProccess = 1;
	}

	//--------------------------------------------------
	private void Update() {
		switch(nProccess) {
		case 0:	return;
		case 1:	m_pWar.Init(); break;
		case 2:	m_pWar.m_apCorps[(int)ECampNum.MY].Load_Troop(); break;
		case 3:	m_pWar.m_apCorps[(int)ECampNum.OPPOSE].Load_Troop(); break;
		// Steps 4 to 99 do nothing, so about 96 idle frames pass before the start.
		case 100: m_pWar.State_Change(EWarState.START); break;
		}
		nProccess++;
	}
}

/*
 * Shows a loading screen with a random or chosen background and an animated "Loading" label, then
 * loads the scene whose build index is the EMainState value. A coroutine then waits frame by frame
 * until that scene's object reference (m_pPlay, m_pWCObj, m_pMMap, m_pSMap or m_pWar) is set, and
 * afterwards clears the center interface and messages. For WAR it also initializes the war, loads
 * both corps' troops and starts the war, one frame apart. Screen auto-sleep is turned off until
 * the switch finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Text;

//==================================================================================
//  < SceneChange > 
//  씬전환 관련 함수
//==================================================================================
public class SceneChange : Mgr
{
	[SerializeField] private Text m_txtLabel;
	[SerializeField] private Text m_txtTip;
	[SerializeField] private Image m_imgBG;

	private StringBuilder m_strText;
	private float m_fTime;
	private int m_nCnt;
	private EMainState m_eState;
	
	//==============================================================================
	//< public Method >
	//==============================================================================
	public void Loading_Scene(EMainState eState, int nBGNo)  
	{
		// The dot animation in Update runs on scaled smoothDeltaTime, so a paused timeScale would
		// freeze it.
		Time.timeScale = 1f;    
		
		if (nBGNo<0)
		{
			// A negative nBGNo asks GetRandomM(0, 4) for a background number.
			nBGNo = m_pUtil.GetRandomM(0, 4);
		}

		m_imgBG.sprite = m_pUtil.LoadSpriteAll(string.Format("UI/BackGround/Title/{0}", nBGNo))[0];

		m_eState = eState;
		// Starting the timer at zero makes the first Update add a dot at once, giving "Loading.".
		m_fTime = 0f;
		m_nCnt = 0;
		m_strText = new StringBuilder(string.Empty).Append("Loading");
		gameObject.SetActive(true);
		
		StartCoroutine( Start_SceneChange() );
	}
	
	IEnumerator Start_SceneChange()
	{
		m_pUtil.Set_AutoScreenSleep (false);

		m_txtTip.text = m_pTool.Get_TipString( m_pUser.m_nLanguage);
		
		// The enum value is used directly as the build index, so EMainState order must match the
		// scene order in the build settings.
		SceneManager.LoadScene((int)m_eState);

		switch( m_eState )
		{
		case EMainState.PLAY:
			{
				if( m_pMgr != null )
				{
					if (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.HWANG_REBEL || m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.LORD_REBEL)
					{
						m_pMgr.m_isRebelAlarmOn = true;
					}
				}

				// The coroutine polls once per frame and loops for as long as m_pPlay stays null.
				while( m_pPlay == null ) 
				{
					yield return new WaitForEndOfFrame();
				}
				
				break;
			}
		case EMainState.WORLDMAP:
			{
				if( m_pMgr != null )
				{
					if (m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.HWANG_REBEL || m_pMgr.m_pAllianceEventInfo.m_eAllianceEventState == EAllianceEventState.LORD_REBEL)
					{
						m_pMgr.m_isRebelAlarmOn = true;
					}
				}

				while( m_pWCObj == null ) 
				{
					yield return new WaitForEndOfFrame();
				}
				
				break;
			}
		case EMainState.MINIMAP:
			{
				while( m_pMMap == null ) 
				{
					yield return new WaitForEndOfFrame();
				}
				
				break;
			}
		case EMainState.SERVERMAP:
			{
				while( m_pSMap == null ) 
				{
					yield return new WaitForEndOfFrame();
				}
				
				break;
			}
		case EMainState.WAR:
			{
				while( m_pWar == null ) 
				{
					yield return new WaitForEndOfFrame();
				}

				// Each war setup step is separated by a frame wait, so corps 0 loads one frame
				// after Init and corps 1 loads one frame after that, before State_Change.
				m_pWar.Init();

				yield return new WaitForEndOfFrame();

				m_pWar.m_apCorps[0].Load_Troop();

				yield return new WaitForEndOfFrame();

				m_pWar.m_apCorps[1].Load_Troop();

				yield return new WaitForEndOfFrame();

				m_pWar.State_Change( EWarState.START );
				
				break;
			}
		}

		// 씬전환 완료 후 모든 인터페이스, 메시지 삭제
		m_pMsg.Destroy_CenterInter ();
		m_pInter.AutoCheck_Inter ();

		m_pUtil.Set_AutoScreenSleep (true);

		yield return null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Every 0.5 seconds a dot is added and m_nCnt steps 1, 2, 0. On 0 the text is rebuilt,
		// giving the cycle "Loading." → "Loading.." → "Loading" → "Loading.".
		m_fTime -= Time.smoothDeltaTime;
		if (m_fTime<=0f)
		{
			m_strText.Append(".");
			m_nCnt++;
			m_nCnt %= 3;
			if (m_nCnt == 0)
			{
				m_strText = new StringBuilder(string.Empty).Append("Loading");
			}
			m_fTime = 0.5f;
		}
		m_txtLabel.text = m_strText.ToString();
	}
}

using System.Collections;
using UnityEngine;
using IPA;


public class NaverMgr : MgrClass
{	
	// Naver Login
	NetDelegate		m_pLoginNaverCB = null;
	int				m_nLogindMode = 0;
	public string	m_strNaverId = string.Empty;


	/// <summary>
	/// Mode 0 clears the stored id after a short delay and signs in again (the answer comes through
	/// LoginCallBackNaver); any other mode reports success at once only if an id is already stored,
	/// otherwise the callback is not called.
	/// </summary>
	public void LoginNaver( NetDelegate cb, int nMode = 0 )
	{
		m_pLoginNaverCB = cb;
		
		m_nLogindMode = nMode;
		
		if( m_nLogindMode == 0 )			m_pMgr.StartCoroutine(ReLogin());
		else
		{
			Debug.Log("aaa LoginNaver : " + m_strNaverId );

			if( !m_strNaverId.Equals(string.Empty) )
			{
				m_pLoginNaverCB(0);
			}
		}
	}

	public void LoginCallBackNaver( object obj )
	{
		string jsonStr = (string)obj;

		// An empty string or "F" counts as failure and is reported with code ushort.MaxValue;
		// anything else is kept as the id.
		if( jsonStr.Equals(string.Empty) || jsonStr.Equals("F") )
		{
			LogoutNaver();

			m_pLoginNaverCB(ushort.MaxValue);
		}
		else
		{
			m_strNaverId = jsonStr;
			m_pLoginNaverCB(0);
		}
		
		if( UnityEngine.Debug.isDebugBuild)
		{
			Debug.Log("aaaaa LoginCallBackNaver : " + jsonStr );
		}
	}

	public void LogoutNaver()
	{
	}
	
	public void LogoutCallBackNaver( object obj )
	{
		string jsonStr = (string)obj;

		if( UnityEngine.Debug.isDebugBuild)
		{
			Debug.Log("aaaaa LogoutCallBackNaver : " + jsonStr );
		}
	}

	IEnumerator ReLogin()
	{
		LogoutNaver();
		
		yield return new WaitForSeconds(0.1f);
		
		m_strNaverId = string.Empty;

		NaverLogin.Login( LoginCallBackNaver );

		yield return null;
	}
	
	public string Get_ID()
	{
		return m_strNaverId;
	}
}

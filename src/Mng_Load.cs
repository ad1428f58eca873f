/*
 * Runs the startup steps before login: initialises the managers, loads the message popup and the
 * string table, and initialises the user. It then either shows the agreement view or calls login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mng_Load : Mgr
{
    private Login m_pLogin;

    public void SetActive(Login pLogin)
    {
        m_pLogin = pLogin;

        StartCoroutine(Loading());
    }

    IEnumerator Loading()
    {
        // 사운드 매니져 네트워크, 팝업 메니저를 Init하기위해 호출필요.
        m_pMgr.Init();

        yield return new WaitForSeconds(0.1f);

        // 프리팹을 스크립트로 보관하여 Popup 매니져서 Find Prefab으로 찾는 코드 중복을 제거.
        if (m_pMgr.m_pMsgPopup == null)
        {
            m_pMgr.m_pMsgPopup = m_pUtil.LoadPrefab("UI/MsgPopup", true).GetComponent<MsgPopup>();
        }

        // The user's own language is used only when a user exists with a UID above 0; otherwise
        // the app's language number is used.
        sbyte byLang = (sbyte)(m_pUser == null ? m_pApp.m_nLanguageNo :
            m_pUser.m_lUID > 0 ? m_pUser.m_nLanguage : m_pApp.m_nLanguageNo);
        //Load String
        m_pTool.Load_StringList(byLang);

        //Net불가 Touch
        m_pMsg.Start_Connect(true);
        
        yield return new WaitForSeconds(0.1f);

        m_pUser.Init();

        // 국가에 따른 처리 KR.(korea)일때 동의 처리해야하는 부분
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            // On a Korean-language system the agreement is shown until PlayerPrefs holds a nonzero
            // "Agree"; on other systems it is skipped.
            if (PlayerPrefs.GetInt("Agree", 0) == 0)
            {
                m_pApp.m_byAgree = 0;

                m_pLogin.View_Agree();
            }
            else
            {
                m_pApp.m_byAgree = 1;
                m_pLogin.LoginCall();
            }
        }
        else
        {
            m_pApp.m_byAgree = 1;

            m_pLogin.LoginCall();
        }
        
        m_pInter.RemoveAll_Inter();

        m_pMsg.Start_Connect(false);

        yield return 0;
    }
}

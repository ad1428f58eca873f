/*
 * Holds one account entry parsed from a server reply and can make it the active login. Login saves
 * the UID and the login mode passed to the constructor to PlayerPrefs, then restarts the main
 * state at LOGIN.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------
// 설명 : 사용자 정보 클래스
//-------------------------------------------------------
public class AccountUserInfo : MgrClass
{
    //----------------------------------
    // instance 변수
    //----------------------------------
    public long     m_lUID;
    public short    m_shServerNo;
    public string   m_strName;
    public string   m_strTag;
    public sbyte    m_byBuildLV;

    private ELoginMode m_eMode;
    //----------------------------------
    // 함수
    //----------------------------------   

    public AccountUserInfo(ELoginMode eMode, DataParser pData)
    {
        m_eMode = eMode;
        LoadData(pData);
    }

    public void LoadData(DataParser pData)
    {
        // Fields are read in a fixed order from the parser's current position, so one packet can
        // hold several entries read back to back. The UID is read as a 32-bit value and widened to
        // long.
        m_lUID          = pData.ReadInt32();
        m_shServerNo    = pData.ReadInt16();
        m_strName       = pData.ReadString(48);
        m_strTag        = pData.ReadString(3);
        m_byBuildLV     = pData.ReadInt8();
    }

    public void Login()
    {
        PlayerPrefs.SetString("MyUserUID_1", m_lUID.ToString());
        PlayerPrefs.SetInt("LoginMode", (int)m_eMode);

        m_pMgr.MainStateChange(EMainState.LOGIN, -1, true);
    }
}

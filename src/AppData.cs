/*
 * Gathers device and app identity when constructed: nation and language codes, device UUID, a
 * numeric app version, and the login type and market chosen by runtime platform. On platforms
 * other than Android and iPhone, Load_PcMobile_ini runs first and may replace the UUID and fill in
 * version, model and phone number from a key=value file. The language number then picks the
 * product name.
 */
using UnityEngine;

public class AppData : MgrClass
{
	public string m_strUUID;
	public string m_strIdx;
	public string m_strVersion;
	public string m_strModel;
	public string m_strPhoneNumber;
	public string m_strLanguage;
	public string m_strNationCode;
	public sbyte m_byAgree;
	public int m_nLanguageNo;
	public int m_nNationNo;
	public string m_strProductName;

	//로그인에 관련된 값들
	public EAuthKind m_eAuthKind;
	public EAppType m_eLoginType;
	public EMarketMode m_eMarketMode;

	//버전
	public int m_nAppVer;

	private static string[] PRODUCT_NAME = new string[6]
	{
		"삼국지 제왕의증거",
		"Emperor Evidence",
		"Emperor Evidence",
		"三國志之 帝王的證據",
		"Emperor Evidence",
		"三國志之 帝王的證據"
	};

	public AppData()
	{
		m_strNationCode = m_pUtil.CountryCode();
		if(m_strNationCode == null)
			m_strNationCode = string.Empty;

		// Set before the platform switch so that the PC ini file can replace it.
		m_strUUID = SystemInfo.deviceUniqueIdentifier;
		m_eAuthKind = EAuthKind.NORMAL;
		m_byAgree = 0;

		m_strLanguage = m_pUtil.GetLanguageCode(Application.systemLanguage);
		if(Debug.isDebugBuild)
			Debug.Log(Application.version);

		string[] strVersion = Application.version.Split('.');
		// A version string "1.4.2" gives 1*10000 + 4*100 + 2 = 10402; it needs at least three
		// numeric dot-separated parts, or Parse throws.
		m_nAppVer = System.Int32.Parse(strVersion[0])*10000 + System.Int32.Parse(strVersion[1])*100 + System.Int32.Parse(strVersion[2]);
		
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			m_eLoginType = EAppType.ANDROID;
			m_eMarketMode = EMarketMode.GOOGLE;
		break;
		case RuntimePlatform.IPhonePlayer:
			m_eLoginType = EAppType.IPHONE;
			m_eMarketMode = EMarketMode.APPLE;
		break;
		default:
			Load_PcMobile_ini();
			m_eLoginType = EAppType.PC;
			m_eMarketMode = EMarketMode.GOOGLE;
		break;
		}

		if(m_nAppVer < 10040)
			m_nAppVer = 10040;	// 내부 버전이 낮을 시 기준 버전으로 변경. Version 10040과 그 이 후만 보이는 콘텐츠가 있어 앱 버전이 변경되지 않아도 서버에서 정상적으로 가져옴.

		if(Debug.isDebugBuild)
			Debug.LogWarning(m_strLanguage);

		m_nLanguageNo = m_pUtil.Get_Language_CodeToNo(m_strLanguage);
		m_nNationNo = m_pUtil.Get_Language_CodeToNationNo(m_strLanguage);
		// Language numbers past the end of the name table fall back to entry 1.
		if(m_nLanguageNo >= PRODUCT_NAME.Length)
			m_strProductName = PRODUCT_NAME[1];
		else
			m_strProductName = PRODUCT_NAME[m_nLanguageNo];
	}

	public string m_strLanguageCode
	{
		get { return m_pUtil.Get_Language_NoToCode(m_nLanguageNo); }
	}

	/// <summary>
	/// PC 모드 시 별도로 샤용할 ini를 로드한다
	/// </summary>
	public void Load_PcMobile_ini()
	{
		byte[] pData = m_pUtil.GetData("PcMobile", ".ini");
		DataParser pParser = new DataParser(pData);
		// The whole file is read as one string and split on newlines, and each line is split on
		// '=' into a key and a value.
		string strData = pParser.ReadString(pData.Length);

		string[] pLine = strData.Split('\n');
		// Lines are walked from last to first, so when a key repeats, the value from its earliest
		// line is the one kept.
		for (int i=pLine.Length-1; i>-1; i--)
		{
			string[] pOne = pLine[i].Split('=');
			if(pOne[0] == "UUID")
				m_strUUID = pOne[1];
			else if(pOne[0] == "VERSION")
				m_strVersion = pOne[1];
			else if(pOne[0] == "PHONEMODEL")
				m_strModel = pOne[1];
			else if(pOne[0] == "PHONENUMBER")
				m_strPhoneNumber = pOne[1];
			else if(pOne[0] == "UIDX")
				PlayerPrefs.SetString("MyUserUID_1", pOne[1]);
		}
	}

	public void Save_PcMobile_ini()
	{
	}
}

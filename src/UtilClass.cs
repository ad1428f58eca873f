/*
 * Collects general helpers for a Unity client in one manager object. The constructor picks a
 * writable base folder, and every file helper builds its paths from that folder. Prefabs and
 * sprites are loaded from asset bundle files first, whose names are hex-encoded from the asset
 * path, and from Resources otherwise; prefabs loaded through LoadPrefab are kept in a list of
 * AssetPool entries keyed by path so later calls reuse them. Set_Sync_ServerTime stores a
 * millisecond offset between the local clock and the server, which Get_Sync_DateTime and
 * GetCurTime_Sync apply. The rest covers language codes, translation markup, number formatting,
 * distinct random draws, a rolling XOR cipher, scroll list sizing and Android calls for clipboard,
 * sharing and gallery access.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions; //정규식 - 정규표현식
using System.IO;
using System.Text;

using Object = UnityEngine.Object;

/// <summary>
/// One instance holds the base path, the clock offset and the prefab cache. The URL fields are
/// static, so every instance and any caller see the values that Set_Url and Set_EvaluateUrl write.
/// </summary>
public class UtilClass : MgrClass
{
    //서버 관련 URL
    public static string USER_ICON_URL; 

    public static string GUILD_URL;
    public static string SIMUL_URL;
    public static string EVALUATE_URL;
    public static string POPUP_URL;

    public static string COUPON_MALL_URL;


    public static string CONFIG_HELP_URL;
    public static string CONFIG_QA_URL;
    public static string CONFIG_TRANS_URL;


    /// <summary>
    /// Base folder that always ends with '/'. GetData, SaveData, CheckDirectory, MakeDir,
    /// DeleteFile, Save_Screenshot and the bundle lookups put it in front of the names they are
    /// given.
    /// </summary>
    private string m_strPath;

    /// <summary>
    /// Milliseconds by which the local clock runs ahead of the server, as set by
    /// Set_Sync_ServerTime. It stays 0 until then, so the sync helpers return plain local-clock
    /// values before the first sync.
    /// </summary>
    public long m_lSyncTime;
    public string m_pUrl = string.Empty;


    /// <summary>
    /// Seed and multiplier constants for the rolling key in Encode and Decode. Both methods must
    /// use the same three values, or decoding will not restore the input.
    /// </summary>
    private const int ENCODE_KEY = 78372;
    private const int ENCODE_C1 = 57351;
    private const int ENCODE_C2 = 26397;


    /// <summary>
    /// Get_NumUnit uses the number of divisions by 1000 as the index into this array. Index 0 is
    /// empty, so values below 1000 get no suffix.
    /// </summary>
    private string[] m_astrNumUnit = { string.Empty, "K", "M", "G", "T", "P", "E", "Z", "Y" };

    /// <summary>
    /// Index 0 is empty so that Get_RomaNum(0) yields no numeral. Get_RomaNum reads only indices up
    /// to 10.
    /// </summary>
    private string[] m_astrRomaNum = { string.Empty, "Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ", "Ⅴ", "Ⅵ", "Ⅶ", "Ⅷ", "Ⅸ", "Ⅹ", "ⅩⅩ", "ⅩⅩⅩ", "ⅩL", "L", "LⅩ", "LⅩⅩ", "LⅩⅩⅩ", "ⅩC", "C", "D", "M" };
    private static readonly DateTime m_dtUnixEpoch = new DateTime(1970, 1, 1,0,0,0, DateTimeKind.Utc);

    /// <summary>
    /// Prefab cache searched by name with a linear scan. Add_AssetPool keeps at most one entry per
    /// name.
    /// </summary>
    private List<AssetPool> m_plistAsset = new List<AssetPool>();
    /// <summary>
    /// The constructor seeds Unity's random generator, resolves m_strPath for the current platform
    /// and makes sure the "ico" subfolder exists.
    /// </summary>
    public UtilClass()
    {
        // The int cast keeps only the low bits of the tick count, which is still enough to give
        // each launch a different random sequence.
        UnityEngine.Random.InitState((int)(System.DateTime.Now.Ticks));

        Get_Sync_DateTime(Get_RunTime_Seconds(m_dtUnixEpoch));

        // On iOS and Android the base folder is the persistent data folder. On other platforms it
        // is a "files" folder next to the data folder, created here when it is missing.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                m_strPath = Application.persistentDataPath + "/";
                break;
            default :
                // Takes the parent of the data folder. For example, "C:/Game/Game_Data" becomes
                // "C:/Game", then "C:/Game/files", and finally "C:/Game/files/".
                m_strPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/'));
                m_strPath += "/files";
                DirectoryInfo di = new DirectoryInfo(m_strPath);
                if (!di.Exists)
                {
                    di.Create();
                }
                m_strPath += "/";
                break;
        }

        // Directory.CreateDirectory does nothing when the folder already exists, so the "ico"
        // subfolder is present after construction.
        string dro = m_strPath + "ico";
        if (!File.Exists(dro))
        {
            Directory.CreateDirectory(dro);
        }

    }

    #region URL Method
    /// <summary>
    /// method : Set_Url
    /// return : 
    /// description : 서버 주소
    /// </summary>
    public void Set_Url(string strUrl)
    {
        // Each icon URL is made by plain concatenation. The base must therefore end with '/'; for
        // example, "base/" gives "base/icon/user/".
        m_pUrl = strUrl;

        USER_ICON_URL = strUrl + "icon/user/";
        GUILD_URL = strUrl + "icon/guild/";
        SIMUL_URL = strUrl + "icon/simul/";

        POPUP_URL = strUrl + "icon/pop/";
    }

    /// <summary>
    /// method : Set_EvaluateUrl
    /// return :
    /// description : 평가 URL
    /// </summary>
    public void Set_EvaluateUrl(string strUrl)
    {
        EVALUATE_URL = strUrl;
    }

    /// <summary>
    /// method : GetBasePath
    /// return : 파일 저장 기본 경로
    /// description : 파일 저장 기본 경로 리턴
    /// </summary>
    public string GetBasePath()
    {
        // The returned path always ends with '/', so callers append file names directly.
        return m_strPath;
    }
    #endregion

    #region Get/Set Nation/Language Method
    /// <summary>
    /// method : GetLanguageCode
    /// return : 국가 코드 리턴
    /// description : <a href="http://msdn.microsoft.com/en-us/library/ms533052(v=vs.85).aspx">국가코드 링크</a>
    /// </summary>
    public string GetLanguageCode(SystemLanguage eLan)
    {
        // Returns "en" for any language not listed, English and unknown languages included. The
        // strings returned here are the keys that Get_Language_CodeToNationNo and
        // Get_Language_CodeToNo match, so a code changed here must be changed there too.
        switch (eLan)
        {
            case SystemLanguage.Afrikaans: return "af";
            case SystemLanguage.Arabic: return "ar";
            case SystemLanguage.Basque: return "eu";
            case SystemLanguage.Belarussian: return "by";
            case SystemLanguage.Bulgarian: return "bg";
            case SystemLanguage.Catalan: return "ca";
            case SystemLanguage.Chinese: return "zh";
            case SystemLanguage.ChineseSimplified: return "zh-CN";
            case SystemLanguage.ChineseTraditional: return "zh-TW";
            case SystemLanguage.Czech: return "cs";
            case SystemLanguage.Danish: return "da";
            case SystemLanguage.Dutch: return "nl";
            case SystemLanguage.Estonian: return "et";
            case SystemLanguage.Faroese: return "fo";
            case SystemLanguage.Finnish: return "fi";
            case SystemLanguage.French: return "fr";
            case SystemLanguage.German: return "de";
            case SystemLanguage.Greek: return "el";
            case SystemLanguage.Hebrew: return "iw";
            case SystemLanguage.Hungarian: return "hu";
            case SystemLanguage.Icelandic: return "is";
            case SystemLanguage.Indonesian: return "in";
            case SystemLanguage.Italian: return "it";
            case SystemLanguage.Japanese: return "ja";
            case SystemLanguage.Korean: return "ko";
            case SystemLanguage.Latvian: return "lv";
            case SystemLanguage.Lithuanian: return "lt";
            case SystemLanguage.Norwegian: return "no";
            case SystemLanguage.Polish: return "pl";
            case SystemLanguage.Portuguese: return "pt";
            case SystemLanguage.Romanian: return "ro";
            case SystemLanguage.Russian: return "ru";
            case SystemLanguage.SerboCroatian: return "sh";
            case SystemLanguage.Slovak: return "sk";
            case SystemLanguage.Slovenian: return "sl";
            case SystemLanguage.Spanish: return "es";
            case SystemLanguage.Swedish: return "sv";
            case SystemLanguage.Thai: return "th";
            case SystemLanguage.Turkish: return "tr";
            case SystemLanguage.Ukrainian: return "uk";
            case SystemLanguage.Vietnamese: return "vi";
            default: return "en";
        }
    }

    /// <summary>
    /// method : Get_Language_CodeToNo(
    /// return : 언어 인덱스 리턴
    /// description : 각 언어 코드에 해당하는 인덱스 리턴
    /// </summary>
    public int Get_Language_CodeToNo(string strnCode)
    {
        // Reduces every code to one of six language indices. "zh" and "zh-TW" share index 5, and
        // any unlisted code, "en" among them, gives 1.
        switch (strnCode)
        {
            case "ko": return 0;
            case "ja": return 2;
            case "zh-CN": return 3;
            case "ru": return 4;
            case "zh":
            case "zh-TW": return 5;
        }

        return 1;
    }

    /// <summary>
    /// method : Get_Language_CodeToNationNo
    /// return : 언어 인덱스 리턴
    /// description : 각 언어 코드를 Nation Number로 변환
    /// </summary>
    public int Get_Language_CodeToNationNo(string strnCode)
    {
        // Turns a language code into a nation number. "zh" and "zh-TW" both give 204, and any code
        // not listed falls through to 221.
        switch (strnCode)
        {
            case "af": return 1;
            case "ar": return 10;
            case "by": return 22;
            case "bg": return 33;
            case "ca": return 5;
            case "zh": return 204;
            case "zh-CN": return 45;
            case "zh-TW": return 204;
            case "cs": return 58;
            case "da": return 59;
            case "nl": return 13;
            case "et": return 70;
            case "fo": return 73;
            case "fi": return 75;
            case "fr": return 76;
            case "de": return 80;
            case "el": return 83;
            case "iw": return 101;
            case "hu": return 93;
            case "is": return 94;
            case "in": return 96;
            case "it": return 102;
            case "ja": return 104;
            case "ko": return 192;
            case "lv": return 113;
            case "lt": return 119;
            case "no": return 155;
            case "pl": return 167;
            case "pt": return 168;
            case "ro": return 172;
            case "ru": return 173;
            case "sh": return 182;
            case "sk": return 186;
            case "sl": return 187;
            case "es": return 193;
            case "sv": return 200;
            case "th": return 207;
            case "tr": return 213;
            case "uk": return 218;
            case "vi": return 228;
        }

        return 221;
    }

    /// <summary>
    /// Reverses Get_Language_CodeToNationNo for the six supported languages. For example, "ja"
    /// gives 104, which gives 2, the same index Get_Language_CodeToNo("ja") returns. Any other
    /// number gives 1.
    /// </summary>
    public int Get_Nation_NoToLanguageNo(int nNo)
    {
        switch (nNo)
        {
            case 192: return 0;//ko
            case 104: return 2;//ja
            case 45: return 3;//"zh-CN"
            case 173: return 4;//"ru"
            case 204: return 5;//"zh-TW"
        }

        return 1;
    }

    /// <summary>
    /// method : Get_Language_NoToCode
    /// return : 언어 코드 리턴
    /// description : 각 언어 인덱스에 해당하는 코드 리턴
    /// </summary>
    public string Get_Language_NoToCode(int nNo)
    {
        // Reverses Get_Language_CodeToNo. The round trip is not exact for "zh": it maps to 5, and
        // 5 maps back to "zh-TW".
        switch (nNo)
        {
            case 0: return "ko";
            case 2: return "ja";
            case 3: return "zh-CN";
            case 4: return "ru";
            case 5: return "zh-TW";
        }

        return "en";
    }

    /// <summary>
    /// method : Get_ColorCodeChange 
    /// return : 
    /// description : 컬러코드 변환 
    /// </summary>
    public string Get_ColorCodeChange(string strValue)
    {
        // Replaces each six-character hex tag in square brackets with a Unity rich-text opening
        // color tag, and closes the previous span before opening the next. For example,
        // "a[ff0000]b[00ff00]c" becomes "a<color=#ff0000>b</color><color=#00ff00>c</color>", with
        // the last span closed after the loop.
        Regex rgx = new Regex(@"(\[[a-f|A-F|0-9]{6}\])");

        StringBuilder sb = new StringBuilder();
        string strBeforeColor = string.Empty;

        int nLast = 0;
        foreach (Match match in rgx.Matches(strValue))
        {
            // Copies the plain text between the end of the previous tag and the start of this one.
            sb.Append(strValue.Substring(nLast, match.Index - nLast));

            if (strBeforeColor.Length > 0)
            {
                sb.Append("</color>");
                strBeforeColor = string.Empty;
            }

            // Index + 1 skips the opening bracket, so the six characters taken are the hex digits.
            strBeforeColor = strValue.Substring(match.Index + 1, 6);
            sb.Append("<color=#");
            sb.Append(strBeforeColor);
            sb.Append(">");

            nLast = match.Index + match.Length;
        }
        // Appends the text after the last tag, or the whole string when nothing matched.
        sb.Append(strValue.Substring(nLast, strValue.Length - nLast));

        if (strBeforeColor.Length>0)
        {
            sb.Append("</color>");
        }
        

        return sb.ToString();
    }

    /// <summary>
    /// method : Get_Pars_TranslateData
    /// return : 
    /// description : 번역 파일 Parsing 처리
    /// </summary>
    public string Get_Pars_TranslateData(string strValue, List<string> listDelString)
    {
        // Up to seven times, cuts the string at its last ']'. If no ']' remains and there is no
        // "{0}", the string is returned at once after color conversion. If no ']' remains but
        // "{0}" is present, bPars is set and the extraction below is skipped. So the extraction
        // runs only when seven cuts all found a ']'.
        bool bPars = false;

        for (int i = 0; i < 7; i++)
        {
            int nIndex = strValue.LastIndexOf("]");

            if (nIndex < 0)
            {
                nIndex = strValue.LastIndexOf("{0}");

                if (nIndex < 0)
                {
                    return Get_ColorCodeChange(strValue);
                }

                bPars = true;
                break;
            }

            strValue = strValue.Substring(0, nIndex);
        }

        int nLast = 0;

        if (!bPars)
        {
            // Cuts the string at its last comma three times and then drops the first three
            // characters. Input with fewer than three commas makes LastIndexOf return -1 and
            // Substring throw.
            for (int i = 0; i < 3; i++)
            {
                strValue = strValue.Substring(0, strValue.LastIndexOf(","));

            }
            strValue = strValue.Substring(3, strValue.Length - 3);

            string regex = "\",\"";

            string strRefineText = strValue;

            Regex rgx = new Regex(regex);
            // When the loop ends, strRefineText holds the segment just before the last ","
            // separator. If there is no separator, it keeps the whole string.
            foreach (Match match in rgx.Matches(strValue))
            {
                strRefineText = strValue.Substring(nLast, match.Index - nLast);
                nLast = match.Index + match.Length;

            }

            strRefineText = strRefineText.Substring(1, strRefineText.Length - 1);
            strValue = strRefineText.Replace(" : ", ":").Replace("\\\"", "\"").Replace("\\u003c", "<").Replace("\\u003e", ">").Replace("/ ", "/");
        }

        if (listDelString != null)
        {
            // Matches placeholders with one digit, with or without the closing brace, and absorbs
            // one trailing space. This puts back the tokens that Get_DelCode_TranslateData took
            // out.
            Regex rgxRplschars = new Regex(@"(\{)([0-9])(\}) |(\{)([0-9])(\})|(\{)([0-9]) |(\{)([0-9])");
            Regex rgxDigit = new Regex(@"([0-9])");

            StringBuilder sb = new StringBuilder();
            nLast = 0;
            foreach (Match match in rgxRplschars.Matches(strValue))
            {
                sb.Append(strValue.Substring(nLast, match.Index - nLast));

                int nIdx = 0;
                // Keeps the last digit found in the match, which is the placeholder's only digit,
                // as the index into listDelString.
                foreach (Match UMatch in rgxDigit.Matches(match.Groups[0].Value))
                {
                    nIdx = int.Parse(UMatch.Groups[0].Value);
                }

                // With an empty list, each placeholder is dropped. Otherwise it is replaced; for
                // example, "A{0}B" with ["X"] becomes "AXB".
                if (listDelString.Count > 0)
                {
                    sb.Append(listDelString[nIdx]);
                }

                nLast = match.Index + match.Length;

            }
            sb.Append(strValue.Substring(nLast, strValue.Length - nLast));

            strValue = sb.ToString();
            nLast = 0;
            sb.Length = 0;
        }

        return Get_ColorCodeChange(strValue);
    }

    /// <summary>
    /// method : Get_DelCode_TranslateData
    /// return : 
    /// description : 번역 스크립트에서 ##### 같은 코드 지우기
    /// </summary>
    public string Get_DelCode_TranslateData(string strValue, List<string> listDelString)
    {
        // Joins the image and event patterns from StringList as two alternatives of one regex.
        // Each match is replaced by "{n}", where n is its position in listDelString.
        string strLoginfo = new StringBuilder().AppendFormat("{0}|{1}", StringList.strRegexImg, StringList.strRegexEvent).ToString();
        Regex rgxRplschars = new Regex(strLoginfo);

        // The caller's list is cleared and refilled, so it belongs to one call at a time.
        // Get_Pars_TranslateData later reads the same list to restore the tokens.
        listDelString.Clear();

        int nLast = 0;
        int nCnt = 0;

        StringBuilder sb = new StringBuilder();

        foreach (Match match in rgxRplschars.Matches(strValue))
        {
            sb.Append(strValue.Substring(nLast, match.Index - nLast));

            int nIdx = -1;
            // Searches the tokens already collected, so that a repeated token gets its first index
            // instead of a new one. If the pattern matches tokens P and Q, "P hi Q P" becomes "{0}
            // hi {1} {0}" and the list holds [P, Q].
            for (int i = listDelString.Count - 1; i > -1; i--)
            {
                if (listDelString[i].Equals(match.Groups[0].Value))
                {
                    nIdx = i;
                    break;
                }
            }

            sb.Append("{");
            if (nIdx > -1)
            {
                sb.Append(nIdx);

            }
            else
            {
                sb.Append(nCnt);
                listDelString.Add(match.Groups[0].Value);
                nCnt++;
            }
            sb.Append("}");

            nLast = match.Index + match.Length;

        }

        sb.Append(strValue.Substring(nLast, strValue.Length - nLast));

        return sb.ToString();
    }

    #endregion

    #region Read/Write File & LoadAsset Method
    public byte[] GetBytes(string strIn)
    {
        return Encoding.UTF8.GetBytes(strIn);
    }

    /// <summary>
    /// method : GetData
    /// return : 바이트 배열
    /// description : 파일 타입으로 지정된 리소스를 읽어서 바이트배열로 반환
    /// </summary>
    public byte[] GetData(string strFileNeme, string strExtension)
    {

        // Builds the path from the base folder, the name and the extension, and prefers a file on
        // disk. Otherwise it loads a TextAsset from Resources by name alone, without the
        // extension. It returns null when neither exists or after logging an exception.
        try
        {
            StringBuilder sb = new StringBuilder(m_strPath);
            sb.Append(strFileNeme);
            sb.Append(strExtension);

            string strPath = sb.ToString();
            if (File.Exists(strPath))
            {
                // Reads the whole file in one Read call sized by the stream length.
                FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                int nSize = (int)fs.Length;
                byte[] abyBuf = new byte[nSize];
                fs.Read(abyBuf, 0, nSize);
                fs.Close();

                return abyBuf;
            }

            TextAsset ta = Resources.Load(strFileNeme) as TextAsset;
            if (ta != null)
            {
                return ta.bytes;
            }
        }
        catch (System.Exception Ex)
        {
            Debug.LogError("ReadFile Exception: " + Ex);
        }

        return null;
    }

    /// <summary>
    /// method : CheckDirectory
    /// return : 
    /// description : 디렉토리가 없으면 생성
    /// </summary>
    public void CheckDirectory(string dir)
    {

        // The folder is relative to the base folder. Errors are logged rather than thrown, so the
        // caller gets no sign of failure.
        try
        {
            StringBuilder sb = new StringBuilder().Append(m_strPath);
            sb.Append(dir);

            string strPath = sb.ToString();

            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
        }
        catch (System.Exception Ex)
        {
            Debug.LogError("CheckDirectory Exception: " + Ex);
        }
    }

    /// <summary>
    /// method : SaveData
    /// return : 
    /// description : 파일 타입으로 지정된 리소스에 파일 쓰기
    /// </summary>
    public void SaveData(string strFileNeme, string strExtension, byte[] inBuf)
    {
        try
        {
            StringBuilder sb = new StringBuilder(m_strPath);
            sb.Append(strFileNeme);
            sb.Append(strExtension);

            string strPath = sb.ToString();
            // Deleting first matters because OpenOrCreate does not truncate. Without it, a shorter
            // buffer would leave old bytes at the end of the file.
            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }

            FileStream os = new FileStream(strPath, FileMode.OpenOrCreate, FileAccess.Write);
            os.Write(inBuf, 0, inBuf.Length);
            os.Close();
        }
        catch (System.Exception Ex)
        {
            Debug.LogError("SaveData Exception: " + Ex);
        }
    }

    /// <summary>
    /// method : LoadAsset
    /// return : AssetBundle
    /// description : Load Asset
    /// </summary>
    public AssetBundle LoadAsset(string strName)
    {
        // Expects a full path, as built by Get_AssetName or the sprite loaders. It returns null
        // when no bundle file exists, and the callers then fall back to Resources.
        if (File.Exists(strName))
        {
            return AssetBundle.LoadFromFile(strName);
        }

        return null;
    }

    /// <summary>
    /// With true, each entry whose AssetPool.Destroy(true) returns true is also removed from the
    /// cache. With false, Destroy(false) is called on every entry but the list is kept.
    /// </summary>
    public void Asset_DestroyAll(bool bPrefab)
    {
        if (bPrefab)
        {
            // Walking backwards keeps the unvisited indices valid when an entry is removed.
            for (int i = m_plistAsset.Count - 1; i > -1; i--)
            {
                if (m_plistAsset[i].Destroy(bPrefab))
                {
                    m_plistAsset.Remove(m_plistAsset[i]);
                }
            }
        }
        else
        {

            for (int i = m_plistAsset.Count - 1; i > -1; i--)
            {
                m_plistAsset[i].Destroy(bPrefab);
            }
        }
    }

    /// <summary>
    /// An entry with the same name is destroyed and replaced in place. Otherwise the new pool is
    /// appended.
    /// </summary>
    public void Add_AssetPool(AssetPool pAC)
    {
        for (int i = m_plistAsset.Count - 1; i > -1; i--)
        {
            if (m_plistAsset[i].strName.Equals(pAC.strName))
            {
                m_plistAsset[i].Destroy(true);
                m_plistAsset[i] = pAC;
                return;
            }
        }

        m_plistAsset.Add(pAC);
    }

    /// <summary>
    /// Returns the cached pool whose strName equals the path, or null.
    /// </summary>
    public AssetPool Get_AssetPool(string strName)
    {
        for (int i = m_plistAsset.Count - 1; i > -1; i--)
        {
            if (m_plistAsset[i].strName.Equals(strName))
            {
                return m_plistAsset[i];
            }
        }

        return null;
    }

    public string Get_AssetName(string strPath)
    {
        // Appends ".prefab" and encodes the result. For example, "UI/Btn" becomes "UIBtn", whose
        // reversed UTF-8 bytes give "6e74424955", so the path is the base folder plus
        // "img/6e74424955".
        StringBuilder sb = new StringBuilder(strPath).Append(".prefab");
        string strFileName = Get_FileName_Encode(sb.ToString());

        return m_strPath + "img/" + strFileName;
    }

    public void Destroy_AssetList()
    {
    }

    /// <summary>
    /// On a cache miss this creates a pool, tries the asset bundle and then Resources, and caches
    /// the pool only when a prefab was found. A failed lookup is therefore tried again on the next
    /// call and returns null.
    /// </summary>
    public GameObject Get_PrefabCaching(string strPath, bool bSceneChangeDestroy)
    {
        AssetPool pPool = Get_AssetPool(strPath);

        if (pPool == null)
        {
            pPool = new AssetPool();

            // InitPool is called only when the pool is flagged to be cleared on scene change.
            if (bSceneChangeDestroy)
            {
                pPool.InitPool();
            }
            pPool.strName = strPath;
            string strName = Get_AssetName(strPath);

            AssetBundle pAssetBundle = LoadAsset(strName);
            if (pAssetBundle != null)
            {
                // Inside the bundle, the asset path is "Assets/" + path + ".prefab".
                pPool.objPrefab = pAssetBundle.LoadAsset("Assets/" + strPath + ".prefab") as GameObject;
                // Unload(false) frees the bundle but keeps the loaded prefab alive, so the cached
                // reference stays valid.
                pAssetBundle.Unload(false);
            }

            if (pPool.objPrefab == null)
            {
                pPool.objPrefab = Resources.Load(strPath) as GameObject;
            }

            if (pPool.objPrefab != null)
            {
                Add_AssetPool(pPool);
            }
        }

        return pPool.objPrefab;
    }


    /// <summary>
    /// method : LoadPrefab
    /// return : Object
    /// description : Load Prefab
    /// </summary>
    public GameObject LoadPrefab(string strPath, bool bInstantiate, Transform tfParent = null, bool bSceneChangeDestroy = false)
    {
        // Without bInstantiate, the method returns the cached prefab asset itself, so changes to
        // it show up in every clone made later.
        GameObject go = null;

        go = Get_PrefabCaching(strPath, bSceneChangeDestroy);

        if (go == null)
        {
            return null;
        }

        if (bInstantiate)
        {
            if (tfParent != null)
            {
                // The clone is placed under the parent at position zero with no rotation.
                go = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(Vector3.zero), tfParent);
            }
            else
            {
                go = UnityEngine.Object.Instantiate(go);
            }
        }

        return go;
    }

    /// <summary>
    /// method : LoadPrefab_NoCaching
    /// return : Object
    /// description : Load Prefab
    /// </summary>
    public GameObject LoadPrefab_NoCaching(string strPath, bool bInstantiate, Transform tfParent = null)
    {
        // Follows the same bundle-then-Resources lookup as Get_PrefabCaching but never reads or
        // writes the cache, so each call loads the bundle again.
        GameObject go = null;

        string strName = Get_AssetName(strPath);

        AssetBundle pAssetBundle = LoadAsset(strName);
        if (pAssetBundle != null)
        {
            go = pAssetBundle.LoadAsset("Assets/" + strPath + ".prefab") as GameObject;
            pAssetBundle.Unload(false);
        }

        if (go == null)
        {
            go = Resources.Load(strPath) as GameObject;
        }

        if (go == null)
        {
            return null;
        }

        if (bInstantiate)
        {
            if (tfParent != null)
            {
                go = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.Euler(Vector3.zero), tfParent);
            }
            else
            {
                go = UnityEngine.Object.Instantiate(go);
            }
        }

        return go;
    }

    /// <summary>
    /// method : ResLoad
    /// return : 리소스의 확장자 자동매칭을 지원합니다.
    /// description : 텍스처, 머테리얼, UI, Sprite, AudioClip, 텍스트, 바이너리 파일 및 모든 형식의 파일을 로드합니다.
    /// </summary>
    public Object ResLoad(string Path, System.Type type)
    {
        // The path is relative to a Resources folder, without an extension. The type filters which
        // asset is returned when several share that path.
        return Resources.Load(Path, type);
    }

    public Sprite[] LoadSpriteAll(string Path)
    {
        // The bundle name is encoded from the path plus ".png". The ".png" suffix is kept because
        // Get_FileName_Encode strips only "/" and ".prefab".
        string strName = Path + ".png";
        string strPath = m_strPath + "img/" + Get_FileName_Encode(strName);

        AssetBundle pAssetBundle = LoadAsset(strPath);
        // When the bundle file exists, its sub-asset sprites are returned as they are. Resources
        // is used only when there is no bundle file.
        if (pAssetBundle != null)
        {
            Sprite[] image = pAssetBundle.LoadAssetWithSubAssets<Sprite>("Assets/" + strName);
            pAssetBundle.Unload(false);

            return image;
        }

        return Resources.LoadAll<Sprite>(Path);
    }

    public Sprite LoadSprite(string Path)
    {
        string strName = Path + ".png";
        string strPath = m_strPath + "img/" + Get_FileName_Encode(strName);

        AssetBundle pAssetBundle = LoadAsset(strPath);

        Sprite image = null;
        if (pAssetBundle != null)
        {
            image = pAssetBundle.LoadAsset<Sprite>("Assets/" + strName);
            pAssetBundle.Unload(false);
        }

        // Unlike LoadSpriteAll, this also falls back to Resources when the bundle exists but lacks
        // the sprite.
        if (image == null)
        {
            image = Resources.Load<Sprite>(Path);
        }

        return image;
    }
    #endregion

    #region Time Method
    /// <summary>
    /// method : GetToDay
    /// return : 
    /// description : 년월일시분초 계산
    /// </summary>
    public void GetToDay(long lTime, out int nYear, out int nMon, out int nDay, out int nHour, out int nMin, out int nSec)
    {
        // Splits seconds since 1970 into UTC calendar fields. It takes the time of day from the
        // remainder modulo 86400, turns the rest into a 1-based day number, and then subtracts
        // whole years and whole months. For example, 2682061 leaves 3661 seconds, which is
        // 1:01:01, and day 32, which passes January's 31 days and lands on day 1 of month 2 in
        // 1970.
        int min, year;
        int[] dayMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        nSec = (int)lTime % 86400;
        nMin = nSec / 60;
        nHour = nMin / 60;
        nMin = nMin % 60;
        nSec = nSec % 60;
        lTime = lTime / 86400 + 1;

        for (year = 1970; year < 3000; year++)
        {
            // Gregorian leap-year rule: divisible by 4 and not by 100, or divisible by 400.
            min = year % 4 == 0 && year % 100 != 0 || year % 400 == 0 ? 366 : 365;
            if (lTime > min)
            {
                lTime -= min;
            }
            else
            {
                break;
            }
        }

        nYear = year;
        // After the year loop, year holds the target year, so February gets 29 days only in a leap
        // year.
        dayMonth[1] = year % 4 == 0 && year % 100 != 0 || year % 400 == 0 ? 29 : 28;
        for (year = 0; year < 12; year++)
        {
            if (lTime > dayMonth[year])
            {
                lTime -= dayMonth[year];
            }
            else
            {
                break;
            }
        }

        nMon = year + 1;
        nDay = (int)lTime;

        // A negative input leaves negative remainders. In that case the date is fixed at
        // 1969-12-31, and each negative field is moved into range by adding 24 or 60.
        if (nHour < 0 || nMin < 0 || nSec < 0)
        {
            nYear = 1969;
            nMon = 12;
            nDay = 31;

            if (nHour < 0)
            {
                nHour = 24 + nHour;
            }

            if (nMin < 0)
            {
                nMin = 60 + nMin;
            }

            if (nSec < 0)
            {
                nSec = 60 + nSec;
            }
        }
    }

    /// <summary>
    /// method : GetDateToUTC
    /// return : 
    /// description : 년월일시분초 계산
    /// </summary>
    public long GetDateToUTC(long lTime, int nYear, int nMon, int nDay, int nHour, int nMin, int nSec)
    {
        // Converts calendar fields to seconds since 1970, treating them as UTC. It is the reverse
        // of GetToDay for years from 1970 on.
        long lUTC = 0;

        int min, year;
        int[] dayMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        // A positive lTime is read as a packed decimal with digits yyyyMMddHHmmss and overrides
        // the field arguments. The year is lTime / 10^10, and each later field takes the next two
        // digits.
        if (lTime > 0)
        {
            nYear = (int)(lTime / 10000000000);
            nMon = (int)((lTime - (nYear * 10000000000)) / 100000000);
            nDay = (int)((lTime - (nYear * 10000000000) - (nMon * 100000000)) / 1000000);
            nHour = (int)((lTime - (nYear * 10000000000) - (nMon * 100000000) - (nDay * 1000000)) / 10000);
            nMin = (int)((lTime - (nYear * 10000000000) - (nMon * 100000000) - (nDay * 1000000) - (nHour * 10000)) / 100);
            nSec = (int)(lTime - (nYear * 10000000000) - (nMon * 100000000) - (nDay * 1000000) - (nHour * 10000) - (nMin * 100));
        }

        // Days are counted from zero, so the first day of a month adds no day.
        lUTC = nDay - 1;
        for (year = 1970; year < nYear; year++)
        {
            min = year % 4 == 0 && year % 100 != 0 || year % 400 == 0 ? 366 : 365;
            lUTC += min;
        }

        // Once the year loop ends, year equals nYear, so the leap check applies to the target
        // year. The same variable is then reused as a month index.
        dayMonth[1] = year % 4 == 0 && year % 100 != 0 || year % 400 == 0 ? 29 : 28;
        for (year = 0; year < nMon - 1; year++)
        {
            lUTC += dayMonth[year];
        }
        // Turns the day count into seconds, then adds the time of day.
        lUTC *= 24 * 60 * 60;

        lUTC += (nHour * 60 * 60) + (nMin * 60) + nSec;

        return lUTC;
    }
    #endregion

    #region number method
    /// <summary>
    /// method : CommaValue
    /// return : 콤마가 붙은 문자열
    /// description : 콤마붙은 문자열을 리턴
    /// </summary>
    public string CommaValue(long lValue)
    {
        // N0 groups digits with the current culture's separator; 1234567 gives "1,234,567" under
        // an English culture.
        StringBuilder sb = new StringBuilder(string.Empty).AppendFormat("{0:N0}", lValue);
        return sb.ToString();
    }

    public string CommaValue(decimal decValue, int nCipher)
    {
        // nCipher sets the number of decimal places; for example, 1234.5 with 2 gives "1,234.50".
        string strTemp = "{0:N" + nCipher + "}";
        StringBuilder sb = new StringBuilder(string.Empty).AppendFormat(strTemp, decValue);
        return sb.ToString();
    }

    public string Get_RomaNum(int nNum)
    {
        // Numbers above 10 give an empty string, and 0 gives the empty entry at index 0.
        if (nNum > 10)
        {
            return string.Empty;
        }
        return m_astrRomaNum[nNum];
    }
    #endregion

    public void Set_Sync_ServerTime(long lTime)
    {
        int nYear, nMon, nDay, nHour, nMin, nSec;

        GetToDay(lTime, out nYear, out nMon, out nDay, out nHour, out nMin, out nSec);

        // DateTime subtraction ignores Kind, so the offset also takes in the device's time zone.
        // GetCurTime_Sync subtracts it from local Now the same way. For example, server time 1000
        // and local time 1600 as epoch seconds give an offset of 600000 ms, and a later local time
        // of 1700 maps back to 1100.
        m_lSyncTime = (long)((System.DateTime.Now - new DateTime(nYear, nMon, nDay, nHour, nMin, nSec, DateTimeKind.Utc)).TotalMilliseconds);
    }

    /// <summary>
    /// method : Get_Sync_DateTime
    /// return : 서버시간과 동화된 DateTime 시간
    /// description : 서버시간을 DateTime 동화
    /// </summary>
    public DateTime Get_Sync_DateTime(long lTime)  //서버타임 현재 시간 , 
    {
        // Adds the offset in whole seconds, dropping any remaining milliseconds. This turns a
        // server epoch time into the matching local-clock value, which is what the Get_RunOutTime
        // helpers compare with DateTime.Now.
        lTime += (m_lSyncTime / 1000);

        int nYear, nMon, nDay, nHour, nMin, nSec;
        GetToDay(lTime, out nYear, out nMon, out nDay, out nHour, out nMin, out nSec);

        return new DateTime(nYear, nMon, nDay, nHour, nMin, nSec, DateTimeKind.Utc);
    }

    public long GetCurTime()
    {
        // Real UTC seconds since 1970, with no offset applied.
        return (long)(System.DateTime.UtcNow - m_dtUnixEpoch).TotalSeconds;
    }
    
    public long GetCurTime_Sync()
    {
        // Local-clock seconds with the stored offset removed, which gives the server's epoch
        // seconds once Set_Sync_ServerTime has run.
        return (long)(System.DateTime.Now - m_dtUnixEpoch).TotalSeconds - (m_lSyncTime / 1000);
    }
    /// <summary>
    /// method : Get_ReCallTime
    /// return : 현재시간
    /// description : 네트워크 조작 완료시간 Return
    /// </summary>
    public long Get_ReCallTime()
    {
        // The synced current time plus the TNet.RECALL_DELAY_TIME constant.
        return GetCurTime_Sync() + TNet.RECALL_DELAY_TIME;
    }

    /// <summary>
    /// method : Get_RunOutTime_Milliseconds
    /// return : 
    /// description : 남은시간 계산 return milliseconds
    /// </summary>
    public long Get_RunOutTime_Milliseconds(DateTime dtEndTime)
    {
        // Time left until dtEndTime, measured against local Now and clamped at 0 once the end has
        // passed.
        long lTime = (long)(dtEndTime - System.DateTime.Now).TotalMilliseconds;

        if (lTime < 0)
        {
            lTime = 0;
        }

        return lTime;
    }

    /// <summary>
    /// method : Get_RunOutTime_Seconds
    /// return : 
    /// description : 남은시간 계산 return Seconds
    /// </summary>
    public long Get_RunOutTime_Seconds(DateTime dtEndTime)
    {
        long lTime = (long)(dtEndTime - System.DateTime.Now).TotalSeconds;

        if (lTime < 0)
        {
            lTime = 0;
        }
        return lTime;
    }
    public long Get_RunOutOverTime_Seconds(DateTime dtEndTime)
    {
        // The cast truncates TotalSeconds toward zero before the sign is flipped. An end 2.5 s in
        // the past gives 2, and a future end gives 0.
        long lTime = (long)(dtEndTime - System.DateTime.Now).TotalSeconds * -1;

        if (lTime < 0)
        {
            lTime = 0;
        }
        return lTime;
    }

    /// <summary>
    /// method : Get_RunTime_Milliseconds
    /// return : 
    /// description : 지나간시간 계산 return Milliseconds
    /// </summary>
    public long Get_RunTime_Milliseconds(DateTime dtEndTime)
    {
        // Time elapsed since dtEndTime. It is not clamped, so a future time gives a negative
        // value.
        return (long)(System.DateTime.Now - dtEndTime).TotalMilliseconds;
    }

    /// <summary>
    /// method : Get_RunTime_Seconds
    /// return : 
    /// description : 지나간시간 계산 return seconds
    /// </summary>
    public long Get_RunTime_Seconds(DateTime dtEndTime)
    {
        return (long)(System.DateTime.Now - dtEndTime).TotalSeconds;
    }

    #region Screen Method
    /// <summary>
    /// method : Set_AutoScreenSleep
    /// return : 
    /// description : 자동 화면 끄기 설정
    /// </summary>
    public void Set_AutoScreenSleep(bool On)
    {
        // When On is true, the saved "AutoSleep" preference decides: 1, or no saved value, keeps
        // the screen awake, and any other value uses the system setting. When On is false, the
        // screen is always kept awake.
        if (On)
        {
            if (PlayerPrefs.GetInt("AutoSleep", 1) == 1)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            else
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
            }
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    public void Set_Quality(int nQualityLV)
    {
        // The level is an index into the project's quality levels.
        QualitySettings.SetQualityLevel(nQualityLV);
    }
    #endregion

    #region Object Method
    public static Object FindGameObject(System.Type type)
    {
        return UnityEngine.Object.FindObjectOfType(type);
    }

    public static Object SetInstance(System.Type type)
    {
        // FindObjectsOfTypeAll also returns inactive objects, so an existing disabled instance is
        // reused. When none exists, a GameObject named after the type is created with the
        // component added. This requires type to be a Component type.
        Object[] objects = Resources.FindObjectsOfTypeAll(type);
        Object instance = null;

        if (objects.Length > 0)
        {
            instance = objects[0];
        }

        // Unity's bool conversion also treats a destroyed object as missing.
        if (!instance)
        {
            GameObject obj = new GameObject();
            obj.name = type.Name;
            obj.AddComponent(type);
            instance = obj.GetComponent(type);
        }
        return instance;
    }


    #endregion

    #region Math Method    
    public float GetRandomM(float fMin, float fMax)
    {
        return UnityEngine.Random.Range(fMin, fMax);
    }

    public int GetRandomM(int nMin, int nMax)
    {
        // Unity's int Range excludes its maximum, so the +1 makes nMax reachable; for example, (1,
        // 6) returns 1 through 6. GetRandom keeps the upper bound exclusive.
        return UnityEngine.Random.Range(nMin, nMax + 1);
    }

    public int GetRandom(int nMin, int nMax)
    {
        return UnityEngine.Random.Range(nMin, nMax);
    }


    /// <summary>
    /// Draws size distinct values from [min, max). usedNo[k] being true means that min + k is still
    /// available. A draw that hits a value already taken is simply repeated.
    /// </summary>
    public int[] GetRandomNo(int size, int min, int max)
    {
        int index = 0;
        int[] result = null;

        bool[] usedNo = new bool[(max - min)];

        if ((max - min) == 0)
        {
            return new int[0];
        }

        // When size is more than the range holds, all values are returned in ascending order,
        // unshuffled. For example, size 3 over [5, 7) gives [5, 6].
        if (usedNo.Length < size)
        {
            size = usedNo.Length;
            result = new int[size];
            for (index = 0; index < size; index++)
            {
                result[index] = (min + index);
            }
        }
        else
        {
            for (index = 0; index < usedNo.Length; index++)
            {
                usedNo[index] = true;
            }

            result = new int[size];
            index = 0;
            while (index < size)
            {
                int no = GetRandom(min, max);
                if (usedNo[no - min])
                {
                    result[index] = no;
                    usedNo[no - min] = false;
                    index++;
                }
            }
        }
        return result;
    }

    public int[] GetRandomNo(int size, int min, int max, int nNoItemIdx)
    {
        int index = 0;
        int[] result = null;

        bool[] usedNo = new bool[(max - min)];

        // When the excluded value lies in the range, size is capped at one less than the range, so
        // enough values remain to fill the result. For example, [0, 5) excluding 2 with size 5
        // draws four of {0, 1, 3, 4}.
        if (nNoItemIdx >= min && nNoItemIdx < max && size > usedNo.Length - 1)
        {
            size = usedNo.Length - 1;
        }

        if ((max - min) == 0)
        {
            return new int[0];
        }

        if (usedNo.Length < size)
        {
            size = usedNo.Length;
            result = new int[size];

            for (index = 0; index < size; index++)
            {
                result[index] = (min + index);
            }
        }
        else
        {
            for (index = 0; index < usedNo.Length; index++)
            {
                usedNo[index] = true;
            }

            result = new int[size];
            index = 0;
            while (index < size)
            {
                int no = GetRandom(min, max);
                // A draw is taken only if it is still unused and is not the excluded value.
                if (usedNo[no - min] && nNoItemIdx != no)
                {
                    result[index] = no;
                    usedNo[no - min] = false;
                    index++;
                }
            }
        }
        return result;
    }

    public int[] GetRandomNo(int size, int min, int max, int[] anNoItemIdx)
    {
        int index = 0, i = 0;
        bool bflag = true;
        int[] result = null;

        bool[] usedNo = new bool[(max - min)];

        if ((max - min) == 0)
        {
            return new int[0];
        }

        if (usedNo.Length < size)
        {
            size = usedNo.Length;
            result = new int[size];

            for (index = 0; index < size; index++)
            {
                result[index] = (min + index);
            }
        }
        else
        {
            for (index = 0; index < usedNo.Length; index++)
            {
                usedNo[index] = true;
            }

            result = new int[size];
            index = 0;
            while (index < size)
            {
                int no = GetRandom(min, max);
                if (usedNo[no - min])
                {
                    // The flag is reset for each draw and set when the value appears in
                    // anNoItemIdx. Only values absent from that array are taken.
                    bflag = false;
                    for (i = 0; i < anNoItemIdx.Length; i++)
                    {
                        if (anNoItemIdx[i] == no)
                        {
                            bflag = true;
                            break;
                        }
                    }

                    if (!bflag)
                    {
                        result[index] = no;
                        usedNo[no - min] = false;
                        index++;
                    }


                }
            }
        }
        return result;
    }


    /// <summary>
    /// method : Initialize
    /// return : 
    /// description : 배열 초기화
    /// </summary>
    public static void Initialize(System.Array array)
    {
        // Resets every element to its default value: zero, false or null.
        Array.Clear(array, 0, array.Length);
    }

    /// <summary>
    /// method : CopyArray
    /// return : 
    /// description : 배열 복사
    /// </summary>
    public static void CopyArray(int[] anV, int[] anO)
    {
        // Copies anO.Length elements, so anV must be at least as long as anO.
        Array.Copy(anV, 0, anO, 0, anO.Length);
    }
    #endregion

    #region String Method
    /// <summary>
    /// method : Get_NumUnit
    /// return :
    /// description : 일정수 이상의 수를 K, M G, T, P, E, Z, Y 단위로 변환
    /// </summary>
    public string Get_NumUnit(long lNum)
    {
        StringBuilder strBuf = new StringBuilder(string.Empty);
        double dbNum = lNum < 0 ? lNum * -1 : lNum;
        double dbUnitCnt = 1;

        int nUnit = 0;

        // Divides the magnitude by 1000 while it is above 999 and counts the divisions. The signed
        // original is then divided by 1000 to that power and printed with one decimal. For
        // example, 1234567 gives "1.2M" and -1500 gives "-1.5K". Since 999.5 still exceeds 999,
        // 999500 gives "1.0M".
        while (dbNum > 999)
        {
            dbUnitCnt *= 1000;
            dbNum *= 0.001f;
            nUnit++;
        }

        if (nUnit == 0)
        {
            strBuf.Append(lNum);
        }
        else
        {
            double dbLen = lNum / dbUnitCnt;
            strBuf.AppendFormat("{0:F1}{1}", dbLen, m_astrNumUnit[nUnit]);
        }

        return strBuf.ToString();
    }

    /// <summary>
    /// method : Encode
    /// return : bool
    /// description : 포인터의 일정부분 Encode 처리
    /// </summary>
    public bool Encode(byte[] abySrc, int nLen, int nStartOffset)
    {
        // XORs bytes from nStartOffset up to, but not including, nLen, so nLen is an end index and
        // not a count. Each byte is XORed with key >> 8, and the key is then updated from the new
        // encoded byte. Int overflow in the update wraps under the default unchecked arithmetic.
        int i;
        int key = ENCODE_KEY;

        if (null == abySrc || nLen <= 0)
        {
            return false;
        }

        for (i = nStartOffset; i < nLen; i++)
        {
            abySrc[i] = (byte)((abySrc[i] & 0xff) ^ (key >> 8));
            key = (((abySrc[(i)] & 0xff) + key) * ENCODE_C1 + ENCODE_C2);
        }

        return true;
    }

    /// <summary>
    /// method : Decode
    /// return : bool
    /// description : 포인터의 일정부분 Decode 처리
    /// </summary>
    public bool Decode(byte[] abySrc, int nLen, int nStartOffset)
    {
        int i;
        int key = ENCODE_KEY;

        if (null == abySrc || nLen <= 0)
        {
            return false;
        }

        for (i = nStartOffset; i < nLen; i++)
        {
            // The encoded byte is saved before it is overwritten and used to update the key. This
            // feeds the same byte into the key that Encode fed in, so Decode(Encode(x)) restores
            // x.
            byte byTemp = abySrc[i];
            abySrc[i] = (byte)((abySrc[i] & 0xff) ^ (key >> 8));
            key = (((byTemp & 0xff) + key) * ENCODE_C1 + ENCODE_C2);
        }

        return true;
    }

    public static string Get_FileName_Encode(string strName)
    {
        // Strips every "/" and ".prefab", then writes the UTF-8 bytes in reverse order as
        // lowercase hex without zero padding, so byte 0x0A becomes "a". For example, "UIBtn" gives
        // "6e74424955".
        byte[] abyIn = Encoding.UTF8.GetBytes(strName.Replace("/", string.Empty).Replace(".prefab", string.Empty));
        StringBuilder sb = new StringBuilder();

        for (int i = abyIn.Length - 1; i > -1; i--)
        {
            sb.AppendFormat("{0:x}", abyIn[i]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// method : GetSZBytes
    /// return : byte[]
    /// description : 0 으로 끝나는 문자열의 바이트 배열 리턴
    /// </summary>
    public byte[] GetSZBytes(byte[] abyIn, int nOffSet)
    {
        // Returns the bytes from nOffSet up to the first zero byte, without the zero. It gives an
        // empty array when the byte at nOffSet is zero, and null when no zero follows.
        int i;

        int nLen = abyIn.Length;
        for (i = nOffSet; i < nLen; i++)
        {
            if (abyIn[i] == 0)
            {
                byte[] Temp = new byte[(i) - nOffSet];
                System.Array.Copy(abyIn, nOffSet, Temp, 0, (i) - nOffSet);
                return Temp;
            }
        }

        return null;
    }

    /// <summary>
    /// method : GetSZCount
    /// return : uint
    /// description : 0 바이트의 갯수 리턴
    /// </summary>
    public uint GetSZCount(byte[] abyIn, int nOffSet)
    {
        // Counts every zero byte from nOffSet to the end, not only the first terminator.
        int i;
        int nLen = abyIn.Length;

        uint RetCount = 0;
        for (i = nOffSet; i < nLen; i++)
        {
            if (abyIn[i] == 0)
            {
                RetCount++;
            }
        }

        return RetCount;
    }

    /// <summary>
    /// method : MakeDir
    /// return : void
    /// description : 디렉토리를 생성한다.
    /// </summary>
    public void MakeDir(string strFolder)
    {
        // Does the same as CheckDirectory, but exceptions reach the caller.
        DirectoryInfo di = new DirectoryInfo(m_strPath + strFolder);
        if (!di.Exists)
        {
            di.Create();
        }
    }

    /// <summary>
    /// method : GetString
    /// return : string
    /// description : Byte[] To String
    /// </summary>
    public string GetString(byte[] abyIn)
    {
        // Removes NUL characters, so a zero-padded fixed-size buffer decodes to its text alone.
        return Encoding.UTF8.GetString(abyIn, 0, abyIn.Length).Replace("\0", string.Empty);
    }

    /// <summary>
    /// method : GetString
    /// return : string
    /// description : Byte[] To String
    /// </summary>
    public string GetString(byte[] abyIn, int nOffSet, int nLen)
    {
        return Encoding.UTF8.GetString(abyIn, nOffSet, nLen).Replace("\0", string.Empty);
    }

    public Sprite Get_Screenshot(Rect rectSize)
    {
        // Only the width and height of rectSize are used, and reading starts at (0, 0). ReadPixels
        // copies from the active render target, so this is usually called after the frame has been
        // rendered.
        Texture2D screenImage = new Texture2D((int)rectSize.width, (int)rectSize.height, TextureFormat.RGB24, false);
        
        screenImage.ReadPixels(new Rect(0, 0, screenImage.width, screenImage.height), 0, 0);

        screenImage.Apply();

        // A pixels-per-unit value of 0.1 makes each pixel ten world units wide, and the pivot sits
        // at the center.
        Sprite screenShotSprite = Sprite.Create(screenImage, new Rect(0, 0, screenImage.width, screenImage.height), new Vector2(0.5f, 0.5f), 0.1f);

        screenShotSprite.name = "BackScreenShot";

        return screenShotSprite;
    }

    public Sprite Get_Screenshot()
    {
        Texture2D screenImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        screenImage.ReadPixels(new Rect(0, 0,screenImage.width, screenImage.height), 0, 0);

        screenImage.Apply();

        Sprite screenShotSprite = Sprite.Create(screenImage, new Rect(0, 0, screenImage.width, screenImage.height), new Vector2(0.5f, 0.5f), 0.1f);

        screenShotSprite.name = "BackScreenShot";

        return screenShotSprite;
    }
    #endregion String Method

    /// <summary>
    /// method : Save_Screenshot
    /// return : 없음
    /// description : 스크린샷 파일로 저장
    /// </summary>
    public void Save_Screenshot(string strFileNeme)
    {
        StringBuilder sb = new StringBuilder(m_strPath);
        sb.Append(strFileNeme);

        // The file name is relative to the base folder. Unity writes the capture at the end of the
        // frame, not during this call.
        Application.CaptureScreenshot(sb.ToString());
    }

    /// <summary>
    /// method : DeleteFile
    /// return : 
    /// description : 파일 삭제
    /// </summary>
    public void DeleteFile(string strFileName)
    {
        StringBuilder sb = new StringBuilder(m_strPath);
        sb.Append(strFileName);

        string strPath = sb.ToString();
        // File.Delete does nothing when the file is absent, but it throws when the folder is
        // missing.
        File.Delete(strPath);
    }

    #region Animation Method

    /// <summary>
    /// method : IS_AniPlay_Tag
    /// return : 
    /// description : 애니메이션이 실행되는 중인지 여부 리턴
    /// </summary>
    public bool IS_AniPlay_Tag(Animator pAni, string strTag)
    {
        // Checks only layer 0 and its current state, not the state being blended into during a
        // transition.
        return pAni.GetCurrentAnimatorStateInfo(0).IsTag(strTag); ;
    }

    /// <summary>
    /// method : IS_AniPlay_Name
    /// return : 
    /// description : 애니메이션이 실행되는 중인지 여부 리턴
    /// </summary>
    public bool IS_AniPlay_Name(Animator pAni, string strName)
    {
        return pAni.GetCurrentAnimatorStateInfo(0).IsName(strName);
    }
    #endregion
    /// <summary>
    /// method : Get_CrossPosition
    /// return : 
    /// description : A선과 B선의 교차점 계산
    /// </summary>
    public Vector2 Get_CrossPosition(int nX1, int nY1, int nX2, int nY2, int nX3, int nY3, int nX4, int nY4)
    {
        // Converts the integer coordinates and forwards them to the Vector2 overload.
        return Get_CrossPosition(new Vector2(nX1, nY1), new Vector2(nX2, nY2), new Vector2(nX3, nY3), new Vector2(nX4, nY4));
    }

    /// <summary>
    /// method : Get_CrossPosition
    /// return : 
    /// description : A선과 B선의 교차점 계산
    /// </summary>
    public Vector2 Get_CrossPosition(Vector2 v2AP1, Vector2 v2AP2, Vector2 v2BP1, Vector2 v2BP2)
    {
        // bunmo is the cross product of the two direction vectors. When it is zero the lines are
        // parallel or collinear, and the method returns Vector2.zero.
        double bunmo = (v2BP2.y - v2BP1.y) * (v2AP2.x - v2AP1.x) - (v2BP2.x - v2BP1.x) * (v2AP2.y - v2AP1.y);
        if (bunmo == 0)
        {
            return Vector2.zero;
        }

        double ua1 = (v2BP2.x - v2BP1.x) * (v2AP1.y - v2BP1.y) - (v2BP2.y - v2BP1.y) * (v2AP1.x - v2BP1.x);
        double ua2 = (v2AP2.x - v2AP1.x) * (v2AP1.y - v2BP1.y) - (v2AP2.y - v2AP1.y) * (v2AP1.x - v2BP1.x);

        // ua and ub are the crossing's positions along segment A and segment B. Either one outside
        // [0, 1] means the lines cross beyond the segments, which also returns zero. Vector2.zero
        // therefore means no crossing.
        double ua = ua1 / bunmo;
        double ub = ua2 / bunmo;

        if (ua < 0 || ua > 1 || ub < 0 || ub > 1)
        {
            return Vector2.zero;
        }

        if (ua1 == 0 && ua2 == 0)
        {
            return Vector2.zero;
        }

        // The crossing point is found by moving ua along A. For example, A (0,0)-(2,2) and B
        // (0,2)-(2,0) give bunmo -8, ua 0.5 and the point (1,1).
        float dbx = (float)(v2AP1.x + (ua * (v2AP2.x - v2AP1.x)));
        float dby = (float)(v2AP1.y + (ua * (v2AP2.y - v2AP1.y)));

        return new Vector2(dbx, dby);
    }

    /// <summary>
    /// method : CopyClipboard
    /// return : 
    /// description : 클립보드에 복사
    /// </summary>
    public void CopyClipboard(string strMsg)
    {
        // Calls a static Java method of the native helper class, so it works only in an Android
        // player that bundles that class. The same holds for PasteClipboard and CountryCode.
        AndroidJavaClass moUtilClass = new AndroidJavaClass("com.hb.base.MoUtil");
        moUtilClass.CallStatic("CopyClipboard", strMsg);
    }

    /// <summary>
    /// method : PasteClipboard
    /// return : 
    /// description : 클립보드에서 붙여넣기
    /// </summary>
    public string PasteClipboard()
    {
        AndroidJavaClass moUtilClass = new AndroidJavaClass("com.hb.base.MoUtil");
        return moUtilClass.CallStatic<string>("PasteClipboard");
    }


    /// <summary>
    /// method : CountryCode
    /// return : 
    /// description : CountryCode 얻어오기
    /// </summary>
    public string CountryCode()
    {
        AndroidJavaClass moUtilClass = new AndroidJavaClass("com.hb.base.MoUtil");
        return moUtilClass.CallStatic<string>("CountryCode");
    }

    /// <summary>
    /// method : Instantiate_Prefab
    /// return : 
    /// description : RectTransform  프리팹을 리스트에 연결
    /// </summary>
    public Object Instantiate_Prefab(RectTransform rtfList, RectTransform rtfPrefab)
    {
        return Instantiate_Prefab(rtfList.transform, rtfPrefab.transform);
    }

    /// <summary>
    /// method : Instantiate_Prefab
    /// return : 
    /// description : Transform 프리팹을 리스트에 연결
    /// </summary>
    public Object Instantiate_Prefab(Transform tfList, Object tfPrefab)
    {
        // The clone goes under tfList at position zero with no rotation.
        return Object.Instantiate(tfPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero), tfList);
    }

    /// <summary>
    /// method : Load_Prefab_List
    /// return : 
    /// description : RectTransform 아이템 리스트 생성
    /// </summary>
    public void Load_Prefab_List(int nCnt, RectTransform rtfList, RectTransform rtfPrefab)
    {
        Load_Prefab_List(nCnt, rtfList.transform, rtfPrefab.transform);
    }
    /// <summary>
    /// method : Load_Prefab_List
    /// return : 
    /// description : Transform 아이템 리스트 생성
    /// </summary>
    public void Load_Prefab_List(int nCnt, Transform tfList, Transform tfPrefab)
    {
        // Matches the number of children under tfList to nCnt. Extra children are destroyed from
        // the end, and missing ones are cloned from tfPrefab. For example, 5 children and nCnt 3
        // give nCount -2, and indices 4 and 3 are destroyed.
        int nMax = tfList.childCount;
        int nCount = nCnt - nMax;

        if (nCount < 0)
        {
            for (int i = nMax - 1; i >= nMax + nCount; i--)
            {
                // Object.Destroy takes effect after the current frame, so childCount still counts
                // these children until then.
                Object.Destroy(tfList.GetChild(i).gameObject, 0);
            }
        }
        else
        {
            for (int i = 0; i < nCount; i++)
            {
                Instantiate_Prefab(tfList, tfPrefab);
            }
        }
    }

    /// <summary>
    /// method : Set_List_Size
    /// return : 
    /// description : 셀 사이즈 및 리스트 사이즈,스크롤 비활성 리턴
    /// 리스트의 Pivot가 중앙에 위치할때만 제대로 작동한다.
    /// </summary>
    public Vector3 Set_List_Size(ScrollRect pScroll, RectTransform rtfList, RectTransform rtfPrefab, int nMax, int nStartGap = 2, int nAddGap = 2, bool bScale = false, bool bGroupCheck = true)
    {
        bool bMove = pScroll.vertical;

        RectTransform pRtf = pScroll.GetComponent<RectTransform>();

        GridLayoutGroup ps = null;
        if (bGroupCheck)
        {
            ps = rtfList.GetComponent<GridLayoutGroup>();
            if (ps != null)
            {
                // When the grid fills along one axis and scrolls along the other, nMax becomes the
                // number of lines in the scroll direction. With a height of 300, cells of 90 and
                // spacing of 10, 3 fit per line, so 10 items need ceil(10 / 3) = 4 lines.
                if (ps.startAxis == GridLayoutGroup.Axis.Vertical)
                {
                    if (!bMove)
                    {
                        float fMoveSize = ps.cellSize.y + ps.spacing.y;

                        int nRow = (int)(pRtf.rect.height / fMoveSize);

                        int bMax = nMax / nRow;
                        if (nMax % nRow > 0)
                        {
                            bMax++;
                        }
                        nMax = bMax;
                    }
                }
                else
                {
                    if (bMove)
                    {
                        float fMoveSize = ps.cellSize.x + ps.spacing.x;

                        int nRow = (int)(pRtf.rect.width / fMoveSize);

                        int bMax = nMax / nRow;
                        if (nMax % nRow > 0)
                        {
                            bMax++;
                        }
                        nMax = bMax;
                    }
                }
            }
        }

        Vector3 v3TextList;
        float fDirX = 0f;
        
            
        float fDirY;

        // In a vertical list, the step per item is the grid cell height plus spacing, or the
        // prefab height plus nAddGap. The content length is step × nMax + nStartGap; for example,
        // 102 × 5 + 2 = 512. With bScale and no grid, the list is scaled so that the prefab width
        // fills the viewport.
        if (bMove)
        {
            float fScaleRate = 1f;

            fDirY = 0;

            if (ps != null)
            {
                nStartGap = ps.padding.top;

                fDirX = ps.cellSize.y + ps.spacing.y;
            }
            else
            {
                fDirX = rtfPrefab.sizeDelta.y  + nAddGap;

                if (bScale)
                {
                    fScaleRate = pRtf.rect.width / rtfPrefab.sizeDelta.x;
                }
            }

            // The step is returned in y for vertical lists and in x for horizontal ones. The fDirX
            // and fDirY names do not follow that axis.
            v3TextList = new Vector3(fDirY, fDirX, 0f);

            float fTextListSizeY = v3TextList.y * nMax + nStartGap;

            rtfList.localScale = new Vector3(fScaleRate, fScaleRate, fScaleRate);

            rtfList.anchorMin = new Vector2(0.5f, rtfList.anchorMin.y);
            rtfList.anchorMax = new Vector2(0.5f, rtfList.anchorMax.y);

            // Content shorter than the viewport, after scaling, is stretched to fill it, and
            // scrolling and the scrollbar are turned off. Otherwise the content takes its computed
            // length and scrolling is enabled.
            if (fTextListSizeY < pRtf.rect.height / rtfList.localScale.y)
            {
                rtfList.sizeDelta = new Vector2(pRtf.rect.width, pRtf.rect.height / rtfList.localScale.y);
                pScroll.enabled = false;
                Set_Active_Scrollbar(pScroll);
            }
            else
            {
                rtfList.sizeDelta = new Vector2(pRtf.rect.width, fTextListSizeY);
                pScroll.enabled = true;
                Set_Active_Scrollbar(pScroll, true);
            }

        }
        else
        {
            float fScaleRate = 1f;

            fDirY = 0f;

            if (ps != null)
            {
                nStartGap = ps.padding.left;

                fDirX = ps.cellSize.x + ps.spacing.x;
            }
            else
            {
                fDirX = rtfPrefab.sizeDelta.x + nAddGap;

                if (bScale)
                {
                    fScaleRate = pRtf.rect.height / rtfPrefab.sizeDelta.y;
                }
            }

            v3TextList = new Vector3(fDirX, fDirY, 0f);

            float fTextListSizeX = v3TextList.x * nMax + nStartGap;

            rtfList.localScale = new Vector3(fScaleRate, fScaleRate, fScaleRate);

            // Anchors are centered vertically, which is why the list pivot is expected to be
            // centered.
            rtfList.anchorMin = new Vector2(rtfList.anchorMin.x , 0.5f);
            rtfList.anchorMax = new Vector2(rtfList.anchorMax.x , 0.5f);

            if (fTextListSizeX < pRtf.rect.width / rtfList.localScale.x)
            {
                rtfList.sizeDelta = new Vector2(pRtf.rect.width / rtfList.localScale.x, pRtf.rect.height);
                pScroll.enabled = false;
                Set_Active_Scrollbar(pScroll);
            }
            else
            {
                rtfList.sizeDelta = new Vector2(fTextListSizeX, pRtf.rect.height);
                pScroll.enabled = true;
                Set_Active_Scrollbar(pScroll, true);
            }
        }

        // When scrolling is off, the list is put back at its anchor so no earlier scroll offset
        // remains.
        if (!pScroll.enabled)
        {
            rtfList.anchoredPosition = Vector2.zero;
        }

        return v3TextList;
    }


    public void Set_Active_Scrollbar(ScrollRect pScroll, bool bActive = false)
    {
        // Only one scrollbar is touched: the horizontal one if present, otherwise the vertical
        // one. It is shown by setting its scale to a thin 0.2 and hidden by setting its scale to
        // zero, not by deactivating it.
        if (bActive)
        {
            if (pScroll.horizontalScrollbar != null)
            {
                pScroll.horizontalScrollbar.transform.localScale = new Vector3(1f, 0.2f, 1f);
            }
            else if (pScroll.verticalScrollbar != null)
            {
                pScroll.verticalScrollbar.transform.localScale = new Vector3(0.2f, 1f, 1f);
            }
        }
        else
        {
            if (pScroll.horizontalScrollbar != null)
            {
                pScroll.horizontalScrollbar.transform.localScale = Vector3.zero;
            }
            else if (pScroll.verticalScrollbar != null)
            {
                pScroll.verticalScrollbar.transform.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// method : Send_Msg
    /// return : 
    /// description : 외부로 메시지 전송
    /// </summary>
    public void Send_Msg(string message)
    {

        // Builds an ACTION_SEND intent with text/plain content and the message as EXTRA_TEXT. It
        // wraps the intent in a chooser titled "Share Via" and starts it from Unity's current
        // activity. The setter calls use Call<AndroidJavaObject> because each setter returns the
        // Intent.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", chooser);
    }


    public List<string> Get_Gallery_PhotoList()
    {
        List<string> arrString = new List<string>();
        HashSet<string> extension = new HashSet<string>() { ".png", ".jpg", ".jpeg" };

        try
        {
            // Queries the image thumbnail tables of Android's MediaStore, both external and
            // internal, and reads the "_data" column, which holds file paths.
            AndroidJavaClass mediaStore = new AndroidJavaClass("android.provider.MediaStore$Images$Thumbnails");
            string[] projection = new string[] { "_data" };

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            string[] arrContents = new string[] { "EXTERNAL_CONTENT_URI", "INTERNAL_CONTENT_URI" };

            foreach (string strContent in arrContents)
            {
                AndroidJavaObject externalUri = mediaStore.GetStatic<AndroidJavaObject>(strContent);

                AndroidJavaObject cursor = currentActivity.Call<AndroidJavaObject>("managedQuery", externalUri, projection, null, null, null);

                bool result = cursor.Call<bool>("moveToFirst");
                while (result)
                {
                    int dataColumnIndex = cursor.Call<int>("getColumnIndex", "_data");
                    string filePath = cursor.Call<string>("getString", dataColumnIndex);
                    // Keeps paths with a .png, .jpg or .jpeg extension in any letter case.
                    if (extension.Contains(Path.GetExtension(filePath).ToLower()))
                    {
                        arrString.Add(filePath);
                        Debug.Log("!!! Get_Gallery_PhotoList Path : " + filePath);
                    }
                    result = cursor.Call<bool>("moveToNext");
                }
            }
        }
        catch (Exception e)
        {
            // Any exception ends the scan, and the paths collected so far are still returned.
            Debug.Log("!!! Get_Gallery_PhotoList Error : " + e);
        }
        return arrString;
    }

    public static string Get_PrintMemory()
    {
        System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
        // U is the process's private memory and T its virtual memory, both in bytes.
        return "U : " + proc.PrivateMemorySize64 + ", T : " + proc.VirtualMemorySize64;
    }
}

// Stands in for the Unity player: holds the settings a player build would (version, data folders,
// Resources, PlayerPrefs, screen size), loads the first scene and runs frames, and turns commands
// (show, call, set, tap, wait) into what the screen would show and the buttons a person would press.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerHost
{
	// The build's version: AppData packs it into the app version sent with REQ_LOGIN
	// (1.0.40 → 10040, the lowest the login accepts).
	public const string	APP_VERSION		= "1.0.40";
	public const int	SCREEN_W		= 1280;
	public const int	SCREEN_H		= 720;
	public const int	FPS				= 30;
	// Frames run after a call or set, so that its effects show.
	const int			AFTER_CMD_FRAMES = 10;

	public string		m_strDataDir;
	public string		m_strResourcesRoot;

	public PlayerHost(string strDataDir = null, string strResourcesRoot = null)
	{
		m_strDataDir = Path.GetFullPath(string.IsNullOrEmpty(strDataDir) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData") : strDataDir);
		m_strResourcesRoot = string.IsNullOrEmpty(strResourcesRoot) ? Default_ResourcesRoot() : strResourcesRoot;
	}

	/// <summary>
	/// The Resources folder: env PLAYER_RESOURCES, else the repo's src/Resources (recorded at build
	/// time).
	/// </summary>
	public static string Default_ResourcesRoot()
	{
		string strRoot = Environment.GetEnvironmentVariable("PLAYER_RESOURCES");
		if (!string.IsNullOrEmpty(strRoot))
			return Path.GetFullPath(strRoot);
		foreach (AssemblyMetadataAttribute pMeta in typeof(PlayerHost).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
		{
			if (pMeta.Key == "ResourcesRoot" && Directory.Exists(pMeta.Value))
				return pMeta.Value;
		}
		return null;
	}

	#region 시작
	/// <summary>
	/// Starts the player anew (every object of an earlier run goes) and loads scene 0.
	/// </summary>
	public void Start()
	{
		Stop();

		Directory.CreateDirectory(m_strDataDir);
		// UtilClass keeps its files in <parent of dataPath>/files/ on desktop, so the data folder is
		// one level down and everything stays under m_strDataDir.
		Application.dataPath			= Path.Combine(m_strDataDir, "Data");
		Application.persistentDataPath	= m_strDataDir;
		Application.version				= APP_VERSION;
		PlayerPrefs.FilePath			= Path.Combine(m_strDataDir, "PlayerPrefs.txt");
		if (!string.IsNullOrEmpty(m_strResourcesRoot))
			Resources.Root = m_strResourcesRoot;
		Screen.width	= SCREEN_W;
		Screen.height	= SCREEN_H;
		// The device's settings: its language (env PLAYER_LANGUAGE, a SystemLanguage name, default
		// English) and its picture folder (env PLAYER_PICTURES).
		SystemLanguage eLanguage;
		Application.systemLanguage = Enum.TryParse(Environment.GetEnvironmentVariable("PLAYER_LANGUAGE"), true, out eLanguage) ? eLanguage : SystemLanguage.English;
		AndroidJavaObject.PicturesFolder = Environment.GetEnvironmentVariable("PLAYER_PICTURES");
		Directory.CreateDirectory(Application.dataPath);

		PlayerScenes.Install();
		SceneManager.LoadScene((int)EMainState.LOGO);
		EngineLoop.Frame(1.0f / FPS);
	}

	/// <summary>
	/// Ends the run: closes the connection and destroys every object.
	/// </summary>
	public void Stop()
	{
		NetMng pNet = Find_Live<NetMng>();
		if (pNet != null)
		{
			try
			{
				pNet.EndNet();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("Player: EndNet: " + e.Message);
			}
		}
		EngineLoop.Reset();
	}

	// The object of type T in the scene, active or not (prefab assets left out).
	static T Find_Live<T>() where T : Component
	{
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(T)))
		{
			if (Is_InScene(((T)pObj).gameObject))
				return (T)pObj;
		}
		return null;
	}
	#endregion

	#region 프레임
	/// <summary>
	/// Runs frames at FPS for fSeconds of real time (the network is real).
	/// </summary>
	public void RunFrames(float fSeconds)
	{
		Stopwatch pWatch = Stopwatch.StartNew();
		long lTotal = (long)(fSeconds * 1000);
		int nFrame = 0;
		while (pWatch.ElapsedMilliseconds < lTotal && !EngineLoop.QuitRequested)
		{
			Frame();
			++nFrame;
			long lWait = nFrame * 1000L / FPS - pWatch.ElapsedMilliseconds;
			if (lWait > 0)
				Thread.Sleep((int)Math.Min(lWait, lTotal - pWatch.ElapsedMilliseconds + 1));
		}
	}

	/// <summary>
	/// Runs frames until bDone holds or fSeconds of real time have passed; true when it held.
	/// </summary>
	public bool RunUntil(Func<bool> bDone, float fSeconds)
	{
		Stopwatch pWatch = Stopwatch.StartNew();
		while (pWatch.Elapsed.TotalSeconds < fSeconds && !EngineLoop.QuitRequested)
		{
			if (bDone())
				return true;
			RunFrames(0.1f);
		}
		return bDone();
	}

	public void Frame()
	{
		try
		{
			EngineLoop.Frame(1.0f / FPS);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	#endregion

	#region 명령
	/// <summary>
	/// Runs one command line and returns what it prints (the echo of the command first).
	/// </summary>
	public string Execute(string strLine)
	{
		StringBuilder sb = new StringBuilder();
		strLine = (strLine ?? string.Empty).Trim();
		sb.Append("> ").Append(strLine).Append('\n');
		if (strLine.Length == 0 || strLine.StartsWith("#"))
			return sb.ToString();

		string[] astrPart = Split_Args(strLine);
		string strCmd = astrPart[0].ToLowerInvariant();
		try
		{
			switch (strCmd)
			{
				case "show":
					sb.Append(Show());
					break;
				case "wait":
					{
						float fSec = astrPart.Length > 1 ? float.Parse(astrPart[1], CultureInfo.InvariantCulture) : 1.0f;
						RunFrames(fSec);
						sb.Append("waited ").Append(fSec.ToString(CultureInfo.InvariantCulture)).Append(" s\n");
					}
					break;
				case "call":
					sb.Append(Call(astrPart));
					RunFrames((float)AFTER_CMD_FRAMES / FPS);
					break;
				case "set":
					sb.Append(Set(astrPart));
					RunFrames((float)AFTER_CMD_FRAMES / FPS);
					break;
				case "tap":
					sb.Append(Tap(astrPart));
					RunFrames((float)AFTER_CMD_FRAMES / FPS);
					break;
				case "quit":
					sb.Append("bye\n");
					break;
				default:
					sb.Append("unknown command: ").Append(strCmd).Append(" (show, call, set, tap, wait, quit)\n");
					break;
			}
		}
		catch (Exception e)
		{
			sb.Append("error: ").Append(e.GetType().Name).Append(": ").Append(e.Message).Append('\n');
		}
		return sb.ToString();
	}

	// Words separated by spaces; "double quotes" keep spaces in one word.
	static string[] Split_Args(string strLine)
	{
		List<string> listPart = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool bQuote = false;
		bool bAny = false;
		foreach (char c in strLine)
		{
			if (c == '"')
			{
				bQuote = !bQuote;
				bAny = true;
			}
			else if (c == ' ' && !bQuote)
			{
				if (bAny)
					listPart.Add(sb.ToString());
				sb.Clear();
				bAny = false;
			}
			else
			{
				sb.Append(c);
				bAny = true;
			}
		}
		if (bAny)
			listPart.Add(sb.ToString());
		return listPart.ToArray();
	}
	#endregion

	#region show
	/// <summary>
	/// What the screen shows: the scene, the open screen stack, the open popup, the last centre
	/// message, and the text of every active Text under the top screen or popup.
	/// </summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		int nScene = SceneManager.LoadedIndex;
		sb.Append("scene: ").Append(nScene).Append(' ').Append(Enum.IsDefined(typeof(EMainState), nScene) ? ((EMainState)nScene).ToString() : "?").Append('\n');

		List<EInterState> listState = Get_Screens();
		sb.Append("screens: ").Append(listState.Count == 0 ? "(none)" : string.Join(" > ", listState.ConvertAll(e => e.ToString()))).Append('\n');

		string strUser = Get_UserLine();
		if (strUser != null)
			sb.Append("user: ").Append(strUser).Append('\n');

		MsgPopup pMsg = Get_MsgPopup();
		GameObject objPopup = null;
		if (pMsg != null && pMsg.IsActive() && pMsg.Get_Msg() != EMsgPopup.Msg_None)
		{
			objPopup = Get_Field(pMsg, "m_objMsg") as GameObject;
			sb.Append("popup: ").Append(pMsg.m_pMsgData.m_eType).Append(" #").Append(pMsg.m_pMsgData.m_nMsgNo);
			string strMsg = Get_PopupText(objPopup);
			if (strMsg != null)
				sb.Append(": ").Append(One_Line(strMsg));
			sb.Append('\n');
		}
		else
		{
			sb.Append("popup: (none)\n");
		}

		sb.Append("centre message: ").Append(One_Line(Get_CenterMsg())).Append('\n');
		if (nScene == (int)EMainState.WAR && Camera.main != null) sb.Append("camera: ").Append(Camera.main.transform.eulerAngles).Append('\n');	// the battle's view (War_BaseInter turns it)
		string strTaps = Get_TapPoints();
		if (strTaps != null)
			sb.Append("on screen: ").Append(strTaps).Append('\n');

		sb.Append("texts:\n");
		List<GameObject> listRoot = new List<GameObject>();
		InterPopup pInter = Get_InterPopup();
		Component pTalk = UnityEngine.Object.FindObjectOfType(typeof(TalkBox)) as Component;	// the talk box (tutorial, quest talks)
		if (pTalk != null) listRoot.Add(pTalk.gameObject);
		if (objPopup != null)
			listRoot.Add(objPopup);
		if (pInter != null && pInter.m_tfNowInter != null && pInter.m_tfNowInter.gameObject.activeInHierarchy)
			listRoot.Add(pInter.m_tfNowInter.gameObject);
		if (listRoot.Count == 0)
			listRoot.AddRange(Get_SceneRoots());
		foreach (GameObject obj in listRoot)
			Append_Texts(sb, obj.transform, obj.name);
		return sb.ToString();
	}

	// The player's account as the HUD's bars hold it (User_Data): name, level, power, resources.
	static string Get_UserLine()
	{
		GameMgr pMgr = Find_Live<GameMgr>();
		User_Data pUser = pMgr == null ? null : pMgr.m_pUserData;
		if (pUser == null || pUser.m_lUID <= 0 || pUser.m_alRes == null)
			return null;
		return string.Format(CultureInfo.InvariantCulture,
			"{0} (uid {1}) LV {2} VIP {3} power {4} | food {5} wood {6} stone {7} iron {8} | cash {9} bound cash {10} stamina {11} silver {12}",
			pUser.m_strName, pUser.m_lUID, pUser.m_nLV, pUser.m_nVipLV, pUser.m_lPower,
			pUser.m_alRes[(int)EResItem.FOOD], pUser.m_alRes[(int)EResItem.WOOD], pUser.m_alRes[(int)EResItem.STONE], pUser.m_alRes[(int)EResItem.IRON],
			pUser.m_alRes[(int)EResItem.CASHPOINT], pUser.m_alRes[(int)EResItem.REVERT_CASHPOINT], pUser.m_alRes[(int)EResItem.STAMINA], pUser.m_alRes[(int)EResItem.SILVER]);
	}

	// Where the objects a tap can hit are seen (the screen point of each box's centre, for a tap):
	// "name x,y", nearest first; the ground left out.
	static string Get_TapPoints()
	{
		Camera pCam = Camera.main;
		if (pCam == null)
			return null;
		List<KeyValuePair<float, string>> listPoint = new List<KeyValuePair<float, string>>();
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(BoxCollider)))
		{
			BoxCollider pBox = (BoxCollider)pObj;
			if (!pBox.enabled || !pBox.gameObject.activeInHierarchy || !Is_InScene(pBox.gameObject) || pBox.GetComponent<Terrain>() != null)
				continue;
			Transform tf = pBox.transform;
			Vector3 v3Scale = tf.lossyScale;
			Vector3 v3Scr = pCam.WorldToScreenPoint(tf.position + tf.rotation * new Vector3(pBox.center.x * v3Scale.x, pBox.center.y * v3Scale.y, pBox.center.z * v3Scale.z));
			if (v3Scr.z > 0 && v3Scr.x >= 0 && v3Scr.x <= Screen.width && v3Scr.y >= 0 && v3Scr.y <= Screen.height)
				listPoint.Add(new KeyValuePair<float, string>(v3Scr.z, string.Format(CultureInfo.InvariantCulture, "{0} {1:0},{2:0}", pBox.name, v3Scr.x, v3Scr.y)));
		}
		listPoint.Sort((a, b) => a.Key.CompareTo(b.Key));
		return listPoint.Count == 0 ? null : string.Join(" | ", listPoint.ConvertAll(kv => kv.Value));
	}

	static List<EInterState> Get_Screens()
	{
		InterPopup pInter = Get_InterPopup();
		List<EInterState> listState = pInter == null ? null : Get_Field(pInter, "m_plistState") as List<EInterState>;
		return listState == null ? new List<EInterState>() : new List<EInterState>(listState);
	}

	static InterPopup Get_InterPopup()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(InterPopup)) as InterPopup;
	}

	static MsgPopup Get_MsgPopup()
	{
		return Find_Live<MsgPopup>();
	}

	// The texts a popup shows, one after another.
	static string Get_PopupText(GameObject objPopup)
	{
		if (objPopup == null)
			return null;
		List<string> listText = new List<string>();
		foreach (Text pText in objPopup.transform.GetComponentsInChildren<Text>())
		{
			if (pText.enabled && pText.gameObject.activeInHierarchy && !string.IsNullOrEmpty(pText.text))
				listText.Add(One_Line(pText.text));
		}
		return listText.Count == 0 ? null : string.Join(" / ", listText);
	}

	static string Get_CenterMsg()
	{
		MsgPopup pMsg = Get_MsgPopup();
		CenMsg pCen = pMsg == null ? null : Get_Field(pMsg, "m_pCenMsg") as CenMsg;
		Text pText = pCen == null ? null : Get_Field(pCen, "m_txtMsg") as Text;
		return pText == null ? string.Empty : pText.text;
	}

	static List<GameObject> Get_SceneRoots()
	{
		List<GameObject> listRoot = new List<GameObject>();
		foreach (UnityEngine.Object pObj in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
		{
			GameObject obj = (GameObject)pObj;
			if (obj.transform.parent == null && obj.activeInHierarchy && obj.GetComponent<MsgPopup>() == null && Is_InScene(obj))
				listRoot.Add(obj);
		}
		return listRoot;
	}

	static bool Is_InScene(GameObject obj)
	{
		FieldInfo pField = typeof(GameObject).GetField("m_bInScene", BindingFlags.Instance | BindingFlags.NonPublic);
		return pField == null || (bool)pField.GetValue(obj);
	}

	static void Append_Texts(StringBuilder sb, Transform tf, string strPath)
	{
		if (!tf.gameObject.activeInHierarchy)
			return;
		Text pText = tf.GetComponent<Text>();
		if (pText != null && pText.enabled && !string.IsNullOrEmpty(pText.text))
			sb.Append("  ").Append(strPath).Append(": ").Append(One_Line(pText.text)).Append('\n');
		InputField pInput = tf.GetComponent<InputField>();
		if (pInput != null && !string.IsNullOrEmpty(pInput.text))
			sb.Append("  ").Append(strPath).Append(" [input]: ").Append(One_Line(pInput.text)).Append('\n');
		for (int i = 0; i < tf.childCount; ++i)
		{
			Transform tfChild = tf.GetChild(i);
			Append_Texts(sb, tfChild, strPath + "/" + tfChild.name);
		}
	}

	static string One_Line(string str)
	{
		return (str ?? string.Empty).Replace("\r", "").Replace("\n", " | ");
	}
	#endregion

	#region call / set
	// call <Class>.<Method> [args]
	string Call(string[] astrPart)
	{
		if (astrPart.Length < 2 || astrPart[1].IndexOf('.') < 1)
			return "usage: call <Class>.<Method> [args]\n";
		string strTarget = astrPart[1];
		int nDot = strTarget.IndexOf('.');
		string strClass = strTarget.Substring(0, nDot);
		string strMethod = strTarget.Substring(nDot + 1);
		string[] astrArg = new string[astrPart.Length - 2];
		Array.Copy(astrPart, 2, astrArg, 0, astrArg.Length);

		Component pTarget = Find_Active(strClass);
		if (pTarget == null)
			return "no active " + strClass + "\n";

		MethodInfo pMethod = null;
		foreach (MethodInfo pCandidate in pTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			if (pCandidate.Name != strMethod)
				continue;
			ParameterInfo[] apParam = pCandidate.GetParameters();
			int nRequired = 0;
			foreach (ParameterInfo p in apParam)
			{
				if (!p.IsOptional)
					++nRequired;
			}
			if (astrArg.Length >= nRequired && astrArg.Length <= apParam.Length)
			{
				pMethod = pCandidate;
				break;
			}
		}
		if (pMethod == null)
			return "no public method " + strClass + "." + strMethod + " taking " + astrArg.Length + " argument(s)\n";

		ParameterInfo[] apInfo = pMethod.GetParameters();
		object[] aobjArg = new object[apInfo.Length];
		for (int i = 0; i < apInfo.Length; ++i)
			aobjArg[i] = i < astrArg.Length ? Convert_Arg(astrArg[i], apInfo[i].ParameterType) : apInfo[i].DefaultValue;

		try
		{
			object pResult = pMethod.Invoke(pTarget, aobjArg);
			return "called " + strClass + "." + strMethod + (pMethod.ReturnType == typeof(void) ? "" : " -> " + pResult) + "\n";
		}
		catch (TargetInvocationException e)
		{
			Exception pInner = e.InnerException ?? e;
			return "exception in " + strClass + "." + strMethod + ": " + pInner.GetType().Name + ": " + pInner.Message + "\n" + pInner.StackTrace + "\n";
		}
	}

	// tap <x> <y>: a finger on that screen point (pixels from the bottom left) for a frame, lifted the
	// next; the mouse stays there, as on a phone.
	string Tap(string[] astrPart)
	{
		if (astrPart.Length != 3)
			return "usage: tap <x> <y>\n";
		Vector2 v2Pos = new Vector2(float.Parse(astrPart[1], CultureInfo.InvariantCulture), float.Parse(astrPart[2], CultureInfo.InvariantCulture));
		Input.mousePosition = new Vector3(v2Pos.x, v2Pos.y, 0.0f);
		foreach (TouchPhase ePhase in new TouchPhase[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.touches = new Touch[] { new Touch { fingerId = 0, position = v2Pos, phase = ePhase } };
			Frame();
		}
		Input.touches = null;
		return "tapped " + astrPart[1] + " " + astrPart[2] + "\n";
	}

	// set <Class>.<field path> <value>
	string Set(string[] astrPart)
	{
		if (astrPart.Length < 2 || astrPart[1].IndexOf('.') < 1)
			return "usage: set <Class>.<field path> <value>\n";
		string strValue = astrPart.Length > 2 ? string.Join(" ", astrPart, 2, astrPart.Length - 2) : string.Empty;
		string[] astrPath = astrPart[1].Split('.');
		Component pTarget = Find_Active(astrPath[0]);
		if (pTarget == null)
			return "no active " + astrPath[0] + "\n";

		object pCur = pTarget;
		for (int i = 1; i < astrPath.Length; ++i)
		{
			if (pCur == null)
				return "null at " + astrPath[i - 1] + "\n";
			string strName = astrPath[i];
			int nIndex = -1;
			int nBracket = strName.IndexOf('[');
			if (nBracket > 0 && strName.EndsWith("]"))
			{
				nIndex = int.Parse(strName.Substring(nBracket + 1, strName.Length - nBracket - 2), CultureInfo.InvariantCulture);
				strName = strName.Substring(0, nBracket);
			}
			FieldInfo pField = PlayerScenes.Find_Field(pCur.GetType(), strName);
			if (pField == null)
				return "no field " + strName + " in " + pCur.GetType().Name + "\n";
			pCur = pField.GetValue(pCur);
			if (nIndex >= 0)
				pCur = pCur is Array ? ((Array)pCur).GetValue(nIndex) : null;
		}

		InputField pInput = pCur as InputField;
		if (pInput != null)
		{
			pInput.text = strValue;
			if (pInput.textComponent != null)
				pInput.textComponent.text = pInput.text;
			return "typed \"" + pInput.text + "\" into " + astrPart[1] + "\n";
		}
		Slider pSlider = pCur as Slider;
		if (pSlider != null)
		{
			pSlider.value = float.Parse(strValue, CultureInfo.InvariantCulture);
			return "slider " + astrPart[1] + " = " + pSlider.value.ToString(CultureInfo.InvariantCulture) + "\n";
		}
		Toggle pToggle = pCur as Toggle;
		if (pToggle != null)
		{
			pToggle.isOn = Parse_Bool(strValue);
			return "toggle " + astrPart[1] + " = " + pToggle.isOn + "\n";
		}
		return astrPart[1] + " is " + (pCur == null ? "null" : pCur.GetType().Name) + ", not an InputField, Slider or Toggle\n";
	}

	// "Class": the first active object of the class; "Class#n": the n-th (from 0) in the same order,
	// for rows and buttons of which several are shown.
	static Component Find_Active(string strClass)
	{
		string[] astrName = strClass.Split('#');
		Type tType = Find_Type(astrName[0]);
		int nSkip = astrName.Length > 1 ? int.Parse(astrName[1], CultureInfo.InvariantCulture) : 0;
		foreach (UnityEngine.Object pObj in tType == null ? new UnityEngine.Object[0] : Resources.FindObjectsOfTypeAll(tType))
		{
			Component pComp = pObj as Component;
			if (pComp != null && Is_InScene(pComp.gameObject) && pComp.gameObject.activeInHierarchy && nSkip-- == 0)
				return pComp;
		}
		return null;
	}

	static Type Find_Type(string strClass)
	{
		foreach (Assembly pAsm in new Assembly[] { typeof(GameMgr).Assembly, typeof(Component).Assembly })
		{
			foreach (Type t in pAsm.GetTypes())
			{
				if (t.Name == strClass && typeof(Component).IsAssignableFrom(t))
					return t;
			}
		}
		return null;
	}

	static object Convert_Arg(string strArg, Type tParam)
	{
		if (tParam == typeof(string))
			return strArg;
		if (tParam.IsEnum)
		{
			int nValue;
			if (int.TryParse(strArg, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue))
				return Enum.ToObject(tParam, nValue);
			string strName = strArg.Contains(".") ? strArg.Substring(strArg.LastIndexOf('.') + 1) : strArg;
			return Enum.Parse(tParam, strName);
		}
		if (tParam == typeof(bool))
			return Parse_Bool(strArg);
		if (typeof(Component).IsAssignableFrom(tParam))		// "Class#n": the object a tap picks
			return Find_Active(strArg);
		if (tParam == typeof(Vector3))						// "x,y,z": the world point a tap hits
		{
			float[] af = Array.ConvertAll(strArg.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
			return new Vector3(af[0], af[1], af[2]);
		}
		if (tParam == typeof(object))
		{
			int nValue;
			return int.TryParse(strArg, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? (object)nValue : strArg;
		}
		return Convert.ChangeType(strArg, tParam, CultureInfo.InvariantCulture);
	}

	static bool Parse_Bool(string str)
	{
		return str == "1" || string.Equals(str, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(str, "on", StringComparison.OrdinalIgnoreCase);
	}

	static object Get_Field(object pTarget, string strField)
	{
		FieldInfo pField = PlayerScenes.Find_Field(pTarget.GetType(), strField);
		return pField == null ? null : pField.GetValue(pTarget);
	}
	#endregion

	#region 상태
	/// <summary>
	/// The open screens (InterPopup's state list) of the current scene.
	/// </summary>
	public List<EInterState> Screens
	{
		get { return Get_Screens(); }
	}

	/// <summary>
	/// The city screen is up: scene PLAY with Inter_BaseInter showing its domestic HUD.
	/// </summary>
	public bool IS_City()
	{
		if (SceneManager.LoadedIndex != (int)EMainState.PLAY)
			return false;
		List<EInterState> listState = Get_Screens();
		if (listState.Count == 0 || listState[listState.Count - 1] != EInterState.Inter_BaseInter)
			return false;
		Inter_Sub_Base_Domestic pHud = UnityEngine.Object.FindObjectOfType(typeof(Inter_Sub_Base_Domestic)) as Inter_Sub_Base_Domestic;
		return pHud != null;
	}
	#endregion
}

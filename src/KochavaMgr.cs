/*
 * Sets up the Kochava tracker from inspector fields on one persistent MonoBehaviour and forwards
 * events to it. Callers reach it through Instance and call InitStart, which writes the app GUID,
 * log level, attribution and ad-tracking settings into Tracker.Config before Tracker.Initialize;
 * SendEvent then passes events on.
 */
using UnityEngine;
using KochavaUnity;

public class KochavaMgr : MonoBehaviour
{
    private static KochavaMgr m_pKochava = null;

    public static KochavaMgr Instance
    {
        get
        {
            if (m_pKochava == null)
            {
                m_pKochava = UtilClass.SetInstance(typeof(KochavaMgr)) as KochavaMgr;
                // Keeps the instance's object across scene loads, so later Instance reads return
                // the same component.
                DontDestroyOnLoad(m_pKochava.gameObject);
            }

            return m_pKochava;
        }
    }

    public enum DebugLogLevel
    {
        none = 0,
        error = 1,
        warn = 2,
        info = 3,
        debug = 4,
        trace = 5
    }

    //実装アプリケーションに対応するApp GUID
    public string kochavaAppGUID_iOS = "YOUR_KOCHAVA_IOS_APP_GUID";
    public string kochavaAppGUID_Android = "YOUR_KOCHAVA_ANDROID_APP_GUID";
    public string kochavaAppGUID_Kindle = "";
    public string kochavaAppGUID_One = "YOUR_KOCHAVA_ONESTORE_APP_GUID";

    //アトリビューションコールバック要求
    public bool requestAttributionCallback = false;

    //Google play広告IDの取得が制限されているかどうかの指定
    public bool appAdLimitTracking = false;

    //ログ出力のレベル
    public DebugLogLevel logLevel = DebugLogLevel.none;

    //実行対象プラットフォームのApp GUID
    string kochavaAppId = "";


    public void InitStart()
    {
        if (Debug.isDebugBuild == true)
        {
            Debug.LogWarning("KochavaMgr InitStart Call!!!");
        }

        kochavaAppId = "";
        kochavaAppId = kochavaAppGUID_Android;

        // An empty Kindle GUID skips the device check; only a non-empty one on a Kindle device
        // replaces the Android GUID. The iOS and One GUIDs are not read here.
        if (kochavaAppGUID_Kindle.Length > 0)
        {
            if (Tracker.Android.isKindle() == true)
                kochavaAppId = kochavaAppGUID_Kindle;
        }

        if (requestAttributionCallback == true)
        {
            Tracker.Config.setAppGuid(kochavaAppId);
            // The enum's numbers, 0 for none up to 5 for trace, are passed as the log level.
            Tracker.Config.setLogLevel((int)logLevel);
            Tracker.Config.setRetrieveAttribution(requestAttributionCallback);
            Tracker.Config.setAppLimitAdTracking(appAdLimitTracking);
        }
        else
        {
            Tracker.Config.setAppGuid(kochavaAppId);
            Tracker.Config.setLogLevel((int)logLevel);
            Tracker.Config.setRetrieveAttribution(false);
            Tracker.Config.setAppLimitAdTracking(appAdLimitTracking);
        }

        // Runs after the Config calls so the tracker starts with these settings.
        KochavaUnity.Tracker.Initialize();
    }

    public void SendEvent(string strV1, string strV2)
    {
        KochavaUnity.Tracker.SendEvent(strV1, strV2);
    }
}

// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity AndroidJNI module) and the
// Android device behind them. There is no Java VM here; the device answers plainly the calls the
// game makes: an Intent keeps its action, type and extras (Intent.createChooser wraps one);
// UnityPlayer.currentActivity's startActivity logs the intent, its managedQuery of the external
// MediaStore images gives a cursor (moveToFirst, moveToNext, getColumnIndex, getString) with a row
// per picture file of the folder PicturesFolder (the player sets it from env PLAYER_PICTURES; no
// folder, or the internal store: no rows), every column the file's path. Any other call returns the
// default value of its type (null, 0, false).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// The device's picture folder (the media store's external images).
		public static string PicturesFolder;
		static readonly string[] s_astrPictureExt = { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp" };

		internal string m_strClassName;
		// Intent: action, type, extras. Uri: its text in m_strAction.
		string m_strAction;
		string m_strType;
		readonly List<KeyValuePair<string, object>> m_listExtra = new List<KeyValuePair<string, object>>();
		// Cursor: the projection's columns, the rows and the position.
		string[] m_astrColumn;
		List<string> m_listRow;
		int m_nRow = -1;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_strClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Device_Call(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object pRet = Device_Call(methodName, args);
			return pRet is T ? (T)pRet : default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object pRet = null;
			if (m_strClassName == "android.content.Intent" && methodName == "createChooser")
			{
				AndroidJavaObject pChooser = new AndroidJavaObject(m_strClassName);
				pChooser.m_strAction = "android.intent.action.CHOOSER";
				pChooser.m_listExtra.Add(new KeyValuePair<string, object>("android.intent.extra.INTENT", args[0]));
				pChooser.m_listExtra.Add(new KeyValuePair<string, object>("android.intent.extra.TITLE", args[1]));
				pRet = pChooser;
			}
			return pRet is T ? (T)pRet : default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			object pRet = null;
			switch (m_strClassName + "." + fieldName)
			{
				case "android.content.Intent.ACTION_SEND":		pRet = "android.intent.action.SEND";	break;
				case "android.content.Intent.EXTRA_TEXT":		pRet = "android.intent.extra.TEXT";		break;
				case "com.unity3d.player.UnityPlayer.currentActivity":
					pRet = new AndroidJavaObject("android.app.Activity");
					break;
				case "android.provider.MediaStore$Images$Thumbnails.EXTERNAL_CONTENT_URI":
				case "android.provider.MediaStore$Images$Thumbnails.INTERNAL_CONTENT_URI":
					AndroidJavaObject pUri = new AndroidJavaObject("android.net.Uri");
					pUri.m_strAction = "content://media/" + (fieldName.StartsWith("EXTERNAL") ? "external" : "internal") + "/images/thumbnails";
					pRet = pUri;
					break;
			}
			return pRet is T ? (T)pRet : default(T);
		}

		object Device_Call(string strMethod, object[] aArgs)
		{
			switch (m_strClassName + "." + strMethod)
			{
				case "android.content.Intent.setAction":	m_strAction = (string)aArgs[0];		return this;
				case "android.content.Intent.setType":		m_strType = (string)aArgs[0];		return this;
				case "android.content.Intent.putExtra":
					m_listExtra.Add(new KeyValuePair<string, object>((string)aArgs[0], aArgs[1]));
					return this;
				case "android.app.Activity.startActivity":
					Debug.Log("Android: startActivity " + aArgs[0]);
					return null;
				case "android.app.Activity.managedQuery":
					return Query((AndroidJavaObject)aArgs[0], (string[])aArgs[1]);
				case "android.database.Cursor.moveToFirst":
					m_nRow = 0;
					return m_nRow < m_listRow.Count;
				case "android.database.Cursor.moveToNext":
					++m_nRow;
					return m_nRow < m_listRow.Count;
				case "android.database.Cursor.getColumnIndex":
					return Array.IndexOf(m_astrColumn, (string)aArgs[0]);
				case "android.database.Cursor.getString":
					return m_listRow[m_nRow];
			}
			return null;
		}

		// A cursor over the picture files (by name) of PicturesFolder for the external store.
		static AndroidJavaObject Query(AndroidJavaObject pUri, string[] astrProjection)
		{
			AndroidJavaObject pCursor = new AndroidJavaObject("android.database.Cursor");
			pCursor.m_astrColumn = astrProjection;
			pCursor.m_listRow = new List<string>();
			if (pUri.m_strAction.StartsWith("content://media/external/") && Directory.Exists(PicturesFolder))
			{
				foreach (string strFile in Directory.GetFiles(Path.GetFullPath(PicturesFolder)))
				{
					if (Array.IndexOf(s_astrPictureExt, Path.GetExtension(strFile).ToLowerInvariant()) >= 0)
						pCursor.m_listRow.Add(strFile);
				}
				pCursor.m_listRow.Sort(StringComparer.Ordinal);
			}
			return pCursor;
		}

		public override string ToString()
		{
			if (m_strClassName != "android.content.Intent")
				return m_strClassName;
			StringBuilder sb = new StringBuilder("Intent { act=").Append(m_strAction);
			if (m_strType != null)
				sb.Append(" typ=").Append(m_strType);
			foreach (KeyValuePair<string, object> kv in m_listExtra)
				sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
			return sb.Append(" }").ToString();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

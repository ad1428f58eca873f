// Stand-in for UnityEngine.Networking.UnityWebRequest and DownloadHandler (Unity engine, 5.6
// API): Send() fetches the URL for real (see WebFetch) and returns an AsyncOperation that
// completes when the fetch is done. As in Unity 5.6, isError and error report only failures
// to receive anything; an HTTP error status still delivers its body in downloadHandler.data.
using System;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal WebFetch m_pFetch;

		// Null until the fetch is done (and after Dispose).
		public byte[] data { get { return m_pFetch != null && m_pFetch.isDone ? m_pFetch.m_abyData : null; } }

		public void Dispose()
		{
			m_pFetch = null;
		}
	}

	public class UnityWebRequest : IDisposable
	{
		private string m_strUrl;
		private WebFetch m_pFetch;
		private DownloadHandler m_pDownloadHandler = new DownloadHandler();

		public static UnityWebRequest Get(string uri)
		{
			UnityWebRequest pReq = new UnityWebRequest();
			pReq.m_strUrl = uri;
			return pReq;
		}

		public DownloadHandler downloadHandler { get { return m_pDownloadHandler; } }

		public bool isError { get { return error != null; } }

		// The HTTP status; 0 until the fetch is done or when nothing was received.
		public long responseCode
		{
			get { return m_pFetch != null && m_pFetch.isDone ? m_pFetch.m_lCode : 0; }
		}

		public string error
		{
			get { return m_pFetch != null && m_pFetch.isDone ? m_pFetch.m_strNetError : null; }
		}

		public AsyncOperation Send()
		{
			AsyncOperation pOp = new AsyncOperation();
			if (m_pFetch != null)
			{
				Debug.LogError("UnityWebRequest has already been sent");
				pOp.Complete();
				return pOp;
			}
			m_pFetch = WebFetch.Start(m_strUrl);
			m_pDownloadHandler.m_pFetch = m_pFetch;
			WebFetch pFetch = m_pFetch;
			pOp.m_fnPoll = () => pFetch.isDone;
			return pOp;
		}

		public void Dispose()
		{
			if (m_pFetch != null && !m_pFetch.isDone)
			{
				m_pFetch.Abort();
			}
			if (m_pDownloadHandler != null)
			{
				m_pDownloadHandler.Dispose();
			}
		}
	}
}

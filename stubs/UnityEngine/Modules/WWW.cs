// Stand-in for UnityEngine.WWW (Unity engine): fetches its URL for real (see WebFetch); yielding
// it waits until the fetch is done. error is null on success, or the network error, or
// "<status> <reason>" for an HTTP error status (the body stays in bytes).
using System;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private WebFetch m_pFetch;
		private Texture2D m_pTexture;

		public WWW(string url)
		{
			m_pFetch = WebFetch.Start(url);
		}

		public override bool keepWaiting { get { return !m_pFetch.isDone; } }

		public byte[] bytes
		{
			get { return m_pFetch.isDone && m_pFetch.m_abyData != null ? m_pFetch.m_abyData : new byte[0]; }
		}

		public string error
		{
			get
			{
				if (!m_pFetch.isDone)
				{
					return null;
				}
				if (m_pFetch.m_strNetError != null)
				{
					return m_pFetch.m_strNetError;
				}
				if (m_pFetch.m_lCode >= 400)
				{
					return m_pFetch.m_lCode + " " + m_pFetch.m_strReason;
				}
				return null;
			}
		}

		public string text
		{
			get
			{
				byte[] aby = bytes;
				int nSkip = aby.Length >= 3 && aby[0] == 0xEF && aby[1] == 0xBB && aby[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(aby, nSkip, aby.Length - nSkip);
			}
		}

		// The downloaded image (see Texture2D.LoadImage); 2x2 if the bytes are no image.
		public Texture2D texture
		{
			get
			{
				if (m_pTexture == null)
				{
					m_pTexture = new Texture2D(2, 2);
					m_pTexture.LoadImage(bytes);
				}
				return m_pTexture;
			}
		}

		public void Dispose()
		{
			if (!m_pFetch.isDone)
			{
				m_pFetch.Abort();
			}
		}
	}
}

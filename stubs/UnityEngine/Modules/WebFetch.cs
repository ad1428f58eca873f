// Part of the Unity engine stand-in (for WWW and Networking.UnityWebRequest): fetches a URL for
// real, in the background. http:// and https:// go through HttpClient (GET), file:// is read
// from disk. The game polls isDone from its frame loop.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	internal sealed class WebFetch
	{
		private static readonly HttpClient s_pClient = new HttpClient();

		private readonly CancellationTokenSource m_pCancel = new CancellationTokenSource();
		private volatile bool m_bDone;

		internal byte[] m_abyData;
		// Set when nothing was received (bad URL, no connection, missing file).
		internal string m_strNetError;
		// HTTP status (200 for a file that was read); 0 when nothing was received.
		internal long m_lCode;
		internal string m_strReason;

		internal bool isDone { get { return m_bDone; } }

		internal static WebFetch Start(string url)
		{
			WebFetch pFetch = new WebFetch();
			Task.Run(() => pFetch.Run(url));
			return pFetch;
		}

		private async Task Run(string url)
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				{
					m_strNetError = "Malformed URL: " + url;
				}
				else if (uri.Scheme == Uri.UriSchemeFile)
				{
					string path = uri.LocalPath;
					if (File.Exists(path))
					{
						m_abyData = await File.ReadAllBytesAsync(path, m_pCancel.Token);
						m_lCode = 200;
						m_strReason = "OK";
					}
					else
					{
						m_strNetError = "Couldn't open file " + path;
					}
				}
				else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
				{
					using (HttpResponseMessage res = await s_pClient.GetAsync(uri, m_pCancel.Token))
					{
						m_abyData = await res.Content.ReadAsByteArrayAsync(m_pCancel.Token);
						m_lCode = (long)res.StatusCode;
						m_strReason = res.ReasonPhrase;
					}
				}
				else
				{
					m_strNetError = "Unsupported protocol: " + uri.Scheme;
				}
			}
			catch (OperationCanceledException)
			{
				m_strNetError = "Request aborted";
			}
			catch (Exception e)
			{
				m_strNetError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			// m_bDone is volatile: the results above are visible before it reads true.
			m_bDone = true;
		}

		internal void Abort()
		{
			m_pCancel.Cancel();
		}
	}
}

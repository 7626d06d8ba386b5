// Stand-in for Unity's WWW (UnityEngine): a real HTTP GET in the background, or a file read for file:// URLs.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fetches http(s) URLs in the background and reads other URLs as files; a failure just leaves
	/// empty text, where Unity's WWW sets error.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient s_http = new HttpClient();
		volatile bool m_done;
		byte[] m_bytes = new byte[0];

		public WWW(string url)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				Task.Run(async () =>
				{
					try
					{
						using (HttpResponseMessage r = await s_http.GetAsync(url))
						{
							m_bytes = await r.Content.ReadAsByteArrayAsync();
						}
					}
					catch (Exception) { }
					m_done = true;
				});
			else
			{
				try { m_bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception) { }
				m_done = true;
			}
		}

		public bool isDone { get { return m_done; } }
		public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}

// Stand-in for Unity's WWW (UnityEngine): a real HTTP GET with HttpClient, started in the
// constructor. A coroutine yielding it resumes the next frame, the frame loop blocking (at most 10 s)
// until the request has finished, so runs stay repeatable.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient s_client = new HttpClient();
		private readonly Task m_task;
		private string m_text, m_error;

		public WWW(string url)
		{
			m_task = Fetch(url);
		}

		private async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.GetAsync(url).ConfigureAwait(false))
				{
					m_text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}

		/// <summary>Null on success (and while the request runs).</summary>
		public string error { get { return m_error; } }
		public string text { get { return m_text ?? string.Empty; } }

		internal void WaitDone()
		{
			if (!m_task.Wait(TimeSpan.FromSeconds(10)) && m_error == null) m_error = "Request timeout";
		}

		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}
}

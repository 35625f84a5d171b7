// Stand-in for the game engine (UnityEngine): WWW and WWWForm. A WWW is a real HTTP request (a POST
// of the form, url-encoded, when a form is given) made with HttpClient in the background.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string a_name, string a_value) { m_fields.Add(new KeyValuePair<string, string>(a_name, a_value ?? "")); }
		public void AddField(string a_name, int a_value) { AddField(a_name, a_value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		/// <summary>The fields as application/x-www-form-urlencoded bytes.</summary>
		internal byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_fields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(WebUtility.UrlEncode(kv.Key)).Append('=').Append(WebUtility.UrlEncode(kv.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		internal Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task m_task;
		readonly object m_lock = new object();
		byte[] m_bytes;
		string m_error;
		bool m_done;

		public WWW(string a_url) : this(a_url, (byte[])null, null) { }
		public WWW(string a_url, WWWForm a_form) : this(a_url, a_form.data, a_form.headers) { }

		WWW(string a_url, byte[] a_postData, Dictionary<string, string> a_headers)
		{
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(a_postData == null ? HttpMethod.Get : HttpMethod.Post, a_url);
			}
			catch (Exception e)
			{
				finish(null, e.Message);
				m_task = Task.CompletedTask;
				return;
			}
			if (a_postData != null)
			{
				ByteArrayContent content = new ByteArrayContent(a_postData);
				string type = "application/x-www-form-urlencoded";
				if (a_headers != null && a_headers.ContainsKey("Content-Type"))
					type = a_headers["Content-Type"];
				content.Headers.TryAddWithoutValidation("Content-Type", type);
				request.Content = content;
			}
			if (a_headers != null)
				foreach (KeyValuePair<string, string> kv in a_headers)
					if (kv.Key != "Content-Type")
						request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
			m_task = Task.Run(() => send(request));
			Engine.s_www.Add(this);
		}

		async Task send(HttpRequestMessage a_request)
		{
			try
			{
				using (HttpResponseMessage response = await s_client.SendAsync(a_request).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					finish(body, error);
				}
			}
			catch (Exception e)
			{
				string message = e.InnerException != null ? e.InnerException.Message : e.Message;
				finish(null, message);
			}
		}

		void finish(byte[] a_bytes, string a_error)
		{
			lock (m_lock)
			{
				m_bytes = a_bytes ?? new byte[0];
				m_error = a_error;
				m_done = true;
			}
		}

		/// <summary>Blocks until the answer is in (the frame loop calls it so that a request is
		/// answered by the next frame).</summary>
		internal void wait()
		{
			try
			{
				if (m_task != null && !m_task.Wait(TimeSpan.FromSeconds(35)))
					finish(null, "Request timeout");
			}
			catch (Exception e)
			{
				finish(null, e.Message);
			}
		}

		public bool isDone { get { lock (m_lock) return m_done; } }
		public string error { get { lock (m_lock) return m_error; } }
		public byte[] bytes { get { lock (m_lock) return m_bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>
		/// The body is empty, so disposing neither aborts a running request nor frees anything. In
		/// Unity, Dispose on a WWW aborts the request if it is still in progress.
		/// </summary>
		public void Dispose() { }
	}
}

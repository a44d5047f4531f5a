// Stand-in for the Unity engine (not Unity's code): WWW and WWWForm over real HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<Tuple<string, string>> request;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			request = Send(url, form);
		}

		static async Task<Tuple<string, string>> Send(string url, WWWForm form)
		{
			try
			{
				var response = form == null ? await client.GetAsync(url)
					: await client.PostAsync(url, new StringContent(string.Join("&", form.fields.Select(f => EscapeURL(f.Key) + "=" + EscapeURL(f.Value))),
						System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"));
				var body = await response.Content.ReadAsStringAsync();
				var error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
				return Tuple.Create(body, error);
			}
			catch (Exception e) { return Tuple.Create((string)null, e.Message); }
		}

		// the frame loop waits for a request that a coroutine yields, so that runs repeat
		internal void Complete() { ((IAsyncResult)request).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(35)); }

		public string url { get; private set; }
		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return isDone ? request.Result.Item1 : null; } }
		public string error { get { return isDone ? request.Result.Item2 : null; } }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}

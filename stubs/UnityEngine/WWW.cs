// Stand-in for UnityEngine.WWW: a real HTTP GET (System.Net.Http), made when it is created; it is done once fetched,
// so `yield return www` goes on the next frame. On failure error holds the reason and bytes are empty.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly byte[] _bytes = new byte[0];
		readonly string _error;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				using (HttpResponseMessage response = Client.GetAsync(url).Result)
				{
					if (response.IsSuccessStatusCode) _bytes = response.Content.ReadAsByteArrayAsync().Result;
					else _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.GetBaseException().Message; }
		}

		public string url { get; }
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return _error; } }
		public byte[] bytes { get { return _bytes; } }
		public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
	}
}

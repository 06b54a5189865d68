// Part of the stand-in for the Unity engine: WWW and WWWForm over HttpClient (which honours http_proxy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Sends each request on a background task through one shared HttpClient, posting when body
	/// data is given, and exposes the response only once the done flag is set; WWWForm builds
	/// URL-encoded form bodies for it.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler()) { Timeout = TimeSpan.FromSeconds(100) };
		volatile bool done;
		byte[] data = new byte[0];
		string err;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		AssetBundle bundle;

		public WWW(string url) : this(url, null, (IEnumerable<KeyValuePair<string, string>>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.Pairs()) { }
		public WWW(string url, byte[] postData) : this(url, postData, (IEnumerable<KeyValuePair<string, string>>)null) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, headers?.Cast<DictionaryEntry>().Select(e => new KeyValuePair<string, string>(e.Key.ToString(), e.Value?.ToString()))) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IEnumerable<KeyValuePair<string, string>>)headers) { }
		WWW(string url, byte[] postData, IEnumerable<KeyValuePair<string, string>> requestHeaders)
		{
			this.url = url;
			var pairs = requestHeaders?.ToList();
			Task.Run(() => Run(url, postData, pairs));
		}

		async Task Run(string url, byte[] postData, List<KeyValuePair<string, string>> requestHeaders)
		{
			try
			{
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (requestHeaders != null)
					foreach (var h in requestHeaders)
					{
						if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (postData != null && !req.Content.Headers.Contains("Content-Type")) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
				{
					var hs = new Dictionary<string, string>();
					hs["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers.Concat(res.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					headers = hs;
					data = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
			done = true;
		}

		public string url { get; private set; }
		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 here, unlike Unity, which reports fractional progress.
		/// </summary>
		public float progress { get { return done ? 1 : 0; } }
		public float uploadProgress { get { return done ? 1 : 0; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }
		/// <summary>
		/// Always a blank 2x2 texture, unlike Unity, which decodes the downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
		public AssetBundle assetBundle { get { return bundle ?? (bundle = done && err == null ? new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(url) } : null); } }
		public void Dispose() { }

		/// <summary>
		/// Version is ignored and nothing is cached, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); }
		}
		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		internal IEnumerable<KeyValuePair<string, string>> Pairs() { return new[] { new KeyValuePair<string, string>("Content-Type", "application/x-www-form-urlencoded") }; }
	}
}

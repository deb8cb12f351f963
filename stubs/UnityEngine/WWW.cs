// Stand-in for UnityEngine's WWW and WWWForm: no network; a request fails as offline unless env var WWW_HOST_MAP ("host=http://127.0.0.1:8080,...") maps its host to a server on this machine, which is then asked over HTTP.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		Texture2D tex;

		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public bool isDone { get { return done; } }
		public string text { get { return done && bytes != null ? Encoding.UTF8.GetString(bytes) : ""; } }

		public Texture2D texture
		{
			get
			{
				// The texture holds only the size read from the image header, unlike Unity, which
				// decodes the pixels.
				if (tex == null && done && error == null) {
					tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					tex.LoadImage(bytes);
				}
				return tex;
			}
		}

		internal override bool keepWaiting { get { return !done; } }

		// Unity frees the request's native memory here; the stand-in holds none.
		public void Dispose() { }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			bytes = new byte[0];
			responseHeaders = new Dictionary<string, string>();
			Uri uri;
			string local = Uri.TryCreate(url, UriKind.Absolute, out uri) ? MappedHost(uri.Host) : null;
			if (local == null) {
				error = "Could not resolve host: " + (uri != null ? uri.Host : url);
				done = true;
				return;
			}
			// The mapped base, with any trailing slash trimmed, replaces the scheme, host and
			// port, and the original path and query are appended to it unchanged.
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, local.TrimEnd('/') + uri.PathAndQuery);
			if (postData != null) {
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) {
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null) {
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			Fetch(request);
		}

		static string MappedHost(string host)
		{
			string map = Environment.GetEnvironmentVariable("WWW_HOST_MAP");
			if (string.IsNullOrEmpty(map)) return null;
			foreach (string entry in map.Split(',')) {
				int eq = entry.IndexOf('=');
				if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
					return entry.Substring(eq + 1).Trim();
			}
			return null;
		}

		async void Fetch(HttpRequestMessage request)
		{
			try {
				using (HttpResponseMessage response = await client.SendAsync(request)) {
					Dictionary<string, string> h = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> kv in response.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					bytes = await response.Content.ReadAsByteArrayAsync();
					responseHeaders = h;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
			done = true;
		}
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
	}
}

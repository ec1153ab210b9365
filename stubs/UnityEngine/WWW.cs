// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and AssetBundle. Requests run in the
// background with a real HTTP client. When WWW_SERVER is set (such as http://127.0.0.1:8080), it
// takes the place of the scheme, host and port of every request. A bundle is read as text, one
// asset name a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField (string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		byte[] data;
		string failure;
		AssetBundle bundle;

		public WWW (string url) : this(url, null) { }

		public WWW (string url, WWWForm form) { task = Fetch(Redirect(url), form); }

		public static WWW LoadFromCacheOrDownload (string url, int version) => new WWW(url);

		public bool isDone => task.IsCompleted;
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? failure : null;
		public string text => isDone && data != null ? Encoding.UTF8.GetString(data) : "";

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && isDone && data != null)
					bundle = new AssetBundle(text);
				return bundle;
			}
		}

		static string Redirect (string url)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (string.IsNullOrEmpty(server))
				return url;
			int scheme = url.IndexOf("://");
			int path = scheme < 0 ? -1 : url.IndexOf('/', scheme + 3);
			return server.TrimEnd('/') + (path < 0 ? "/" : url.Substring(path));
		}

		async Task Fetch (string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (reply.IsSuccessStatusCode)
					data = await reply.Content.ReadAsByteArrayAsync();
				else
					failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}
	}

	// A scene in a bundle can be loaded by name while the bundle is loaded.
	public class AssetBundle : Object
	{
		internal static readonly List<AssetBundle> loaded = new List<AssetBundle>();
		readonly string[] names;
		GameObject main;

		internal AssetBundle (string text)
		{
			names = text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
			loaded.Add(this);
		}

		internal static bool HasScene (string name) => loaded.Any(b => b.names.Contains(name));

		public Object mainAsset
		{
			get
			{
				if (main == null && names.Length > 0)
					main = new GameObject(names[0], false);
				return main;
			}
		}

		public Object[] LoadAll () => names.Select(n => (Object)new Texture2D(0, 0) { name = n }).ToArray();

		public void Unload (bool unloadAllLoadedObjects)
		{
			destroyed = true;
			loaded.Remove(this);
		}
	}
}

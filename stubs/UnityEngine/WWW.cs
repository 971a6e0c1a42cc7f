// Stand-in for Unity's WWW, Caching, AssetBundle and SceneManager. WWW makes real HTTP GETs through
// HttpClient (the http_proxy setting is honoured); a stand-in asset bundle is a text file of asset paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		internal static readonly List<Task> pending = new List<Task> ();
		static HttpClient client;

		readonly string url;
		readonly int version;
		AssetBundle bundle;
		volatile bool done;

		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			// Progress here is 0 until the request is done and then jumps to 1. Unity reports the
			// fraction downloaded in between.
			get { return done ? 1f : 0f; }
		}

		public string text
		{
			get { return bytes == null ? "" : Encoding.UTF8.GetString (bytes); }
		}

		public AssetBundle assetBundle
		{
			get { return bundle ?? (bundle = error == null ? new AssetBundle (text) : null); }
		}

		static HttpClient Client ()
		{
			if (client == null)
			{
				string proxy = Environment.GetEnvironmentVariable ("http_proxy");
				var handler = new HttpClientHandler ();
				if (!string.IsNullOrEmpty (proxy))
				{
					handler.Proxy = new WebProxy (proxy);
					handler.UseProxy = true;
				}
				client = new HttpClient (handler) { Timeout = TimeSpan.FromSeconds (10) };
			}
			return client;
		}

		public WWW (string url) : this (url, -1)
		{
		}

		WWW (string url, int version)
		{
			this.url = url;
			this.version = version;
			HttpClient http = Client ();
			Task task = Task.Run (async () => {
				try
				{
					HttpResponseMessage response = await http.GetAsync (url);
					byte[] body = await response.Content.ReadAsByteArrayAsync ();
					if (response.IsSuccessStatusCode)
					{
						bytes = body;
						if (version >= 0)
						{
							lock (Caching.cache)
							{
								Caching.cache [Caching.Key (url, version)] = body;
							}
						}
					}
					else
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				done = true;
			});
			lock (pending)
			{
				pending.Add (task);
			}
		}

		WWW (string url, byte[] cached)
		{
			this.url = url;
			bytes = cached;
			done = true;
		}

		public static WWW LoadFromCacheOrDownload (string url, int version)
		{
			lock (Caching.cache)
			{
				if (Caching.cache.TryGetValue (Caching.Key (url, version), out byte[] cached))
				{
					return new WWW (url, cached);
				}
			}
			return new WWW (url, version);
		}

		public static string EscapeURL (string s)
		{
			return Uri.EscapeDataString (s);
		}
	}

	public static class Caching
	{
		internal static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]> ();

		public static bool ready
		{
			get { return true; }
		}

		internal static string Key (string url, int version)
		{
			return url + "#" + version;
		}

		public static bool IsVersionCached (string url, int version)
		{
			lock (cache)
			{
				return cache.ContainsKey (Key (url, version));
			}
		}
	}

	public class AssetBundle : Object
	{
		readonly string[] names;

		internal AssetBundle (string text)
		{
			names = text.Split ('\n').Select (l => l.Trim ()).Where (l => l.Length > 0).ToArray ();
		}

		public string[] GetAllAssetNames ()
		{
			return names;
		}

		// Missing art and sound: a blank placeholder named after the file.
		public Object LoadAsset (string name, Type type)
		{
			if (!names.Contains (name))
			{
				return null;
			}
			string shortName = Path.GetFileNameWithoutExtension (name);
			if (type == typeof(AudioClip))
			{
				return new AudioClip { name = shortName };
			}
			return new Sprite { name = shortName, texture = new Texture2D (1, 1) { name = shortName } };
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Additive
	}

	public struct Scene
	{
		public string name { get; internal set; }
	}

	// Scenes are the host's to build: sceneLoaded is where it puts a scene's objects.
	public static class SceneManager
	{
		static Scene active;

		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene ()
		{
			return active;
		}

		public static void LoadScene (string sceneName, LoadSceneMode mode)
		{
			// The scene loads at once and sceneLoaded fires inside this call. Unity's LoadScene
			// completes on the next frame.
			active = new Scene { name = sceneName };
			sceneLoaded?.Invoke (active, mode);
		}

		internal static void Reset ()
		{
			sceneLoaded = null;
			active = default(Scene);
		}
	}
}

// Stand-in for the Unity engine's values, assets and services (vectors, sprites, clips, Resources,
// PlayerPrefs in memory, Application, Screen, Debug to the console, GUI.Button): only what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one
		{
			get { return new Vector3 (1, 1, 1); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float f)
		{
			return new Vector3 (a.x * f, a.y * f, a.z * f);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public enum KeyCode
	{
		Escape
	}

	// Keys down in this frame: the host presses the device's back key (Host.PressBack).
	public static class Input
	{
		internal static KeyCode? down;

		public static bool GetKeyDown (KeyCode key)
		{
			return down == key;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.WriteLine ("Warning: " + message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	public class Texture : Object
	{
	}

	// Missing art is a blank placeholder: a texture holds only its size and blank pixels.
	public class Texture2D : Texture
	{
		public int width, height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public byte[] GetRawTextureData ()
		{
			return new byte[width * height * 4];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}
	}

	// Reads the game's data copied from src/Resources next to the assembly.
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object
		{
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			string file = Directory.Exists (dir) ? Directory.GetFiles (dir, Path.GetFileName (path) + ".*").FirstOrDefault () : null;
			if (file == null)
			{
				return null;
			}
			// Every file found comes back as a TextAsset holding the file's text, so asking for
			// any type a TextAsset is not gives null. Unity loads the asset as the type asked for.
			return new TextAsset { name = Path.GetFileName (path), text = File.ReadAllText (file) } as T;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		static T Get<T> (string key, T defaultValue)
		{
			return values.TryGetValue (key, out object v) && v is T t ? t : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return Get (key, defaultValue);
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			return Get (key, defaultValue);
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return Get (key, defaultValue);
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void SetFloat (string key, float value)
		{
			values [key] = value;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static bool HasKey (string key)
		{
			return values.ContainsKey (key);
		}

		public static void DeleteKey (string key)
		{
			values.Remove (key);
		}

		public static void DeleteAll ()
		{
			values.Clear ();
		}
	}

	public enum SystemLanguage
	{
		Chinese, English, Japanese, Korean, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
	}

	// The device as the host sets it up; what the game asks of it is recorded.
	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string identifier = "com.example.changeschool";
		public static readonly List<string> openedURLs = new List<string> ();
		public static bool quitRequested;

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory (Path.Combine (Path.GetTempPath (), identifier)).FullName; }
		}

		public static void OpenURL (string url)
		{
			openedURLs.Add (url);
		}

		public static void Quit ()
		{
			quitRequested = true;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = Guid.NewGuid ().ToString ("N");
	}

	public static class Screen
	{
		public static int width = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class GUI
	{
		internal static string pressed;

		/// <summary>
		/// This gives true only when the host has set pressed to exactly this text, and only once,
		/// since pressed is then cleared. Unity draws the button and answers a real click on it.
		/// </summary>
		public static bool Button (Rect position, string text)
		{
			if (pressed != text)
			{
				return false;
			}
			pressed = null;
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);
}

namespace UnityEngine.UI
{
	// HomeScript names this namespace; none of its types are used.
}

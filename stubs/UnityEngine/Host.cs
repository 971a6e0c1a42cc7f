// Stand-in for the Unity player's loop: simulated time at 40 frames a second, coroutines, Invoke,
// and the host calls for what a device does (pause, resume, a tap, the back key). Not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal bool done;
		object waitOn;
		double resumeAt;
		int frame;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push (routine);
		}

		internal bool Ready (bool endOfFrame)
		{
			if (done)
			{
				return false;
			}
			switch (waitOn)
			{
			case WaitForEndOfFrame _:
				return endOfFrame;
			case WaitForSeconds _:
				return !endOfFrame && Host.now + 1e-6 >= resumeAt;
			case Coroutine c:
				return !endOfFrame && c.done;
			case WWW www:
				return !endOfFrame && www.isDone;
			default:
				return !endOfFrame && frame < Host.frameCount;
			}
		}

		// Runs the routine up to its next yield.
		internal void Advance ()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek ();
				bool more;
				try
				{
					more = top.MoveNext ();
				}
				catch (Exception e)
				{
					Host.LogException (e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop ();
					done = stack.Count == 0;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					stack.Push (nested);
					continue;
				}
				if (current is Coroutine c && c.done)
				{
					continue;
				}
				waitOn = current;
				frame = Host.frameCount;
				if (current is WaitForSeconds w)
				{
					resumeAt = Host.now + w.seconds;
				}
				return;
			}
		}
	}

	public static class Host
	{
		public const float FrameTime = 1f / 40f;
		internal static double now;
		internal static int frameCount;
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo> ();

		// Exceptions thrown by scripts: logged, and kept so a test can see none happened.
		public static readonly List<Exception> exceptions = new List<Exception> ();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float rate;
		}

		internal static MethodInfo FindMethod (Type type, string name, int argc)
		{
			if (!methods.TryGetValue ((type, name, argc), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == argc);
				}
				methods [(type, name, argc)] = found;
			}
			return found;
		}

		internal static void LogException (Exception e)
		{
			exceptions.Add (e);
			Debug.LogError (e.ToString ());
		}

		static IEnumerable<MonoBehaviour> Live ()
		{
			return GameObject.all.ToArray ().Where (go => go.activeInHierarchy)
				.SelectMany (go => go.components.OfType<MonoBehaviour> ().ToArray ());
		}

		static void SendAll (string message, params object[] args)
		{
			foreach (MonoBehaviour b in Live ().ToArray ())
			{
				if (b.isActiveAndEnabled)
				{
					b.Send (message, args);
				}
			}
		}

		// One frame: pending downloads finish first, then Start, Update, coroutines, Invoke,
		// end-of-frame coroutines and OnGUI, as the Unity player orders them.
		public static void Step ()
		{
			Task[] pending;
			lock (WWW.pending)
			{
				pending = WWW.pending.ToArray ();
				WWW.pending.Clear ();
			}
			Task.WaitAll (pending, TimeSpan.FromSeconds (15));
			now += FrameTime;
			frameCount++;
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour b in Live ().ToArray ())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					b.Send ("Start");
				}
			}
			SendAll ("Update");
			RunCoroutines (false);
			foreach (Invocation i in invokes.ToArray ())
			{
				if (i.at <= now + 1e-6 && invokes.Contains (i))
				{
					i.at += i.rate;
					if (i.owner)
					{
						i.owner.Send (i.method);
					}
				}
			}
			RunCoroutines (true);
			SendAll ("OnGUI");
			GUI.pressed = null;
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray ())
			{
				if (co.Ready (endOfFrame))
				{
					co.Advance ();
				}
			}
			coroutines.RemoveAll (c => c.done);
		}

		public static void Run (float seconds)
		{
			double end = now + seconds - 1e-6;
			while (now < end)
			{
				Step ();
			}
		}

		// The device sends the app to the background (true) or brings it back (false).
		public static void Pause (bool paused)
		{
			SendAll ("OnApplicationPause", paused);
		}

		// A tap on an object: NGUI sends OnClick to its scripts.
		public static void Tap (GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				throw new InvalidOperationException (go.name + " is not on screen");
			}
			foreach (Component c in go.components.ToArray ())
			{
				if (!(c is Behaviour b) || b.enabled)
				{
					c.Send ("OnClick");
				}
			}
		}

		// The device's back key, down for one frame.
		public static void PressBack ()
		{
			Input.down = KeyCode.Escape;
			Step ();
			Input.down = null;
		}

		// A tap on an OnGUI button: GUI.Button with this label returns true in the next OnGUI.
		public static void TapButton (string label)
		{
			GUI.pressed = label;
			SendAll ("OnGUI");
			GUI.pressed = null;
		}

		// Unloads everything, for a fresh start of the player.
		public static void Reset ()
		{
			foreach (GameObject go in GameObject.all.ToArray ())
			{
				go.destroyed = true;
				go.components.ForEach (c => c.destroyed = true);
			}
			GameObject.all.Clear ();
			coroutines.Clear ();
			invokes.Clear ();
			exceptions.Clear ();
			lock (WWW.pending)
			{
				WWW.pending.Clear ();
			}
			PlayerPrefs.DeleteAll ();
			Caching.cache.Clear ();
			Application.openedURLs.Clear ();
			Application.quitRequested = false;
			SceneManagement.SceneManager.Reset ();
		}
	}
}

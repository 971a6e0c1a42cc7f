// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only what the game's scripts call, with Unity's order of messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool Alive (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		// Unity's "fake null": a destroyed object equals null.
		public static bool operator == (Object a, Object b)
		{
			return Alive (a) || Alive (b) ? ReferenceEquals (a, b) : true;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return Alive (o);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static Object Instantiate (Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			GameObject copy = src.CloneTree (map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Value is Component c && !(c is Transform))
				{
					for (Type t = c.GetType (); t != typeof(Object); t = t.BaseType)
					{
						foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (f.GetValue (c) is Object v && map.TryGetValue (v, out Object mapped))
							{
								f.SetValue (c, mapped);
							}
						}
					}
				}
			}
			copy.Activate ();
			return original is GameObject ? copy : map [original];
		}

		/// <summary>
		/// Destroy acts at once here and only on a GameObject; a component passed in is left as it
		/// is. Unity removes a destroyed component from its object, and it delays every destroy
		/// until the end of the frame.
		/// </summary>
		public static void Destroy (Object o)
		{
			if (!Alive (o))
			{
				return;
			}
			if (o is GameObject go)
			{
				go.DestroyTree ();
			}
		}

		// Scenes load additively here, so every object outlives a scene change.
		public static void DontDestroyOnLoad (Object o)
		{
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType (typeof(T));
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in GameObject.all.ToArray ())
			{
				if (go.activeInHierarchy)
				{
					Component c = go.components.FirstOrDefault (type.IsInstanceOfType);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		internal new object MemberwiseClone ()
		{
			return base.MemberwiseClone ();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public Transform transform { get; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			all.Add (this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (active == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			if (!value)
			{
				Deactivate ();
			}
			active = value;
			if (!was && activeInHierarchy)
			{
				Activate ();
			}
		}

		// Awake and OnEnable for every behaviour that has just become active in the hierarchy.
		internal void Activate ()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components.ToArray ())
			{
				c.Activate ();
			}
			foreach (Transform child in transform.children.ToArray ())
			{
				child.gameObject.Activate ();
			}
		}

		// OnDisable for every behaviour that was active; running coroutines stop, as in Unity.
		internal void Deactivate ()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Transform child in transform.children.ToArray ())
			{
				child.gameObject.Deactivate ();
			}
			foreach (Component c in components.ToArray ())
			{
				c.Deactivate ();
			}
		}

		internal void DestroyTree ()
		{
			// OnDisable once, from the top; a destroyed parent leaves its children inactive.
			Deactivate ();
			destroyed = true;
			foreach (Transform child in transform.children.ToArray ())
			{
				child.gameObject.DestroyTree ();
			}
			transform.parentRaw = null;
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			all.Remove (this);
		}

		internal GameObject CloneTree (Dictionary<Object, Object> map)
		{
			var copy = new GameObject (name);
			copy.active = active;
			map [this] = copy;
			map [transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component c in components)
			{
				if (!(c is Transform))
				{
					// MemberwiseClone copies every field, private and non-serialized ones
					// included. Unity's Instantiate copies only serialized fields and leaves the
					// others at their defaults.
					var cc = (Component)c.MemberwiseClone ();
					cc.gameObject = copy;
					cc.ResetState ();
					copy.components.Add (cc);
					map [c] = cc;
				}
			}
			foreach (Transform child in transform.children)
			{
				GameObject childCopy = child.gameObject.CloneTree (map);
				childCopy.transform.parentRaw = copy.transform;
			}
			return copy;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (activeInHierarchy)
			{
				c.Activate ();
			}
			return c;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			var list = new List<T> ();
			Collect (list, includeInactive);
			return list.ToArray ();
		}

		void Collect<T> (List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			list.AddRange (components.OfType<T> ());
			foreach (Transform child in transform.children.ToArray ())
			{
				child.gameObject.Collect (list, includeInactive);
			}
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		internal virtual void Activate ()
		{
		}

		internal virtual void Deactivate ()
		{
		}

		internal virtual void ResetState ()
		{
		}

		// Calls a Unity message (private methods too) if the script declares it.
		internal object Send (string message, params object[] args)
		{
			MethodInfo m = Host.FindMethod (GetType (), message, args.Length);
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke (this, args);
			}
			catch (TargetInvocationException e)
			{
				Host.LogException (e.InnerException);
				return null;
			}
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy)
				{
					Send (value ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal bool isActiveAndEnabled
		{
			get { return isEnabled && !destroyed && gameObject.activeInHierarchy; }
		}

		internal override void Activate ()
		{
			if (!awoken)
			{
				awoken = true;
				Send ("Awake");
			}
			if (isEnabled && !destroyed && gameObject.activeInHierarchy)
			{
				Send ("OnEnable");
			}
		}

		internal override void Deactivate ()
		{
			if (awoken && isEnabled)
			{
				Send ("OnDisable");
			}
		}

		internal override void ResetState ()
		{
			awoken = false;
			started = false;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var co = new Coroutine (this, routine);
			Host.coroutines.Add (co);
			co.Advance ();
			return co;
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine co in Host.coroutines.Where (c => c.owner == (object)this))
			{
				co.done = true;
			}
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Host.invokes.Add (new Host.Invocation { owner = this, method = methodName, at = Host.now + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			Host.invokes.RemoveAll (i => i.owner == (object)this && i.method == methodName);
		}

		internal override void Deactivate ()
		{
			base.Deactivate ();
			StopAllCoroutines ();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		internal Transform parentRaw
		{
			set
			{
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		// Moving an object under another one changes its activity in the hierarchy, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (was && value != null && !value.gameObject.activeInHierarchy)
				{
					gameObject.Deactivate ();
				}
				parentRaw = value;
				if (!was)
				{
					gameObject.Activate ();
				}
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		/// <summary>
		/// Only the name of a direct child matches here. Unity's Transform.Find also takes a path
		/// such as "a/b" and walks down it.
		/// </summary>
		public Transform Find (string name)
		{
			return children.FirstOrDefault (c => c.name == name);
		}
	}
}

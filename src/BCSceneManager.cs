using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene stack with fades. Each scene's root object bears the scene's name. A pushed-over scene stays
/// loaded but inactive; popping back to it activates it again.
/// </summary>
public class BCSceneManager : MonoBehaviour
{
	public enum ACTION
	{
		ACTION_PUSH,
		ACTION_REPLACE,
		ACTION_POPFORNAME
	}

	public delegate IEnumerator FadeHandler (GameObject obj, float duration);

	static BCSceneManager instance;

	public static BCSceneManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = new GameObject ("BCSceneManager");
				DontDestroyOnLoad (obj);
				instance = obj.AddComponent<BCSceneManager> ();
			}
			return instance;
		}
	}

	public FadeHandler onFadeIn;
	public FadeHandler onFadeOut;
	public event System.Action Exit;
	public event System.Action<string> SceneChageStart;
	public event System.Action<string> SceneChageEnd;

	readonly List<KeyValuePair<string, GameObject>> scenes = new List<KeyValuePair<string, GameObject>> ();

	public void Action (ACTION action, string sceneName, object param = null, float duration = 0.5f)
	{
		StartCoroutine (change (action, sceneName, duration));
	}

	// The back key leaves the top scene, and at the last one asks to exit.
	public void SetBackKeyAction ()
	{
		if (scenes.Count > 1)
		{
			Action (ACTION.ACTION_POPFORNAME, scenes [scenes.Count - 2].Key);
		}
		else if (Exit != null)
		{
			Exit ();
		}
	}

	IEnumerator change (ACTION action, string sceneName, float duration)
	{
		if (SceneChageStart != null)
		{
			SceneChageStart (sceneName);
		}
		if (onFadeIn != null)
		{
			yield return StartCoroutine (onFadeIn (null, duration));
		}

		switch (action)
		{
		case ACTION.ACTION_PUSH:
			setTopActive (false);
			load (sceneName);
			break;
		case ACTION.ACTION_REPLACE:
			unloadTop ();
			load (sceneName);
			break;
		case ACTION.ACTION_POPFORNAME:
			while (scenes.Count > 0 && scenes [scenes.Count - 1].Key != sceneName)
			{
				unloadTop ();
			}
			setTopActive (true);
			break;
		}

		if (onFadeOut != null)
		{
			yield return StartCoroutine (onFadeOut (null, duration));
		}
		if (SceneChageEnd != null)
		{
			SceneChageEnd (sceneName);
		}
	}

	void load (string sceneName)
	{
		SceneManager.LoadScene (sceneName, LoadSceneMode.Additive);
		scenes.Add (new KeyValuePair<string, GameObject> (sceneName, GameObject.Find (sceneName)));
	}

	void unloadTop ()
	{
		if (scenes.Count > 0)
		{
			Destroy (scenes [scenes.Count - 1].Value);
			scenes.RemoveAt (scenes.Count - 1);
		}
	}

	void setTopActive (bool active)
	{
		if (scenes.Count > 0 && scenes [scenes.Count - 1].Value != null)
		{
			scenes [scenes.Count - 1].Value.SetActive (active);
		}
	}
}

using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene stack with fades. Each scene's root object bears the scene's name. The stack holds scene
/// names: only the top scene is loaded, and popping back to a scene loads it afresh.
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

	readonly List<string> scenes = new List<string> ();
	GameObject current;

	public void Action (ACTION action, string sceneName, object param = null, float duration = 0.5f)
	{
		StartCoroutine (change (action, sceneName, duration));
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			SetBackKeyAction ();
		}
	}

	// The back key leaves the top scene, and at the last one asks to exit.
	public void SetBackKeyAction ()
	{
		if (scenes.Count > 1)
		{
			Action (ACTION.ACTION_POPFORNAME, scenes [scenes.Count - 2]);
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

		// PUSH keeps the names below; REPLACE drops the top one, POPFORNAME every one down to its own.
		while (action == ACTION.ACTION_POPFORNAME && scenes.Count > 0 && scenes [scenes.Count - 1] != sceneName)
		{
			scenes.RemoveAt (scenes.Count - 1);
		}
		if (action != ACTION.ACTION_PUSH && scenes.Count > 0)
		{
			scenes.RemoveAt (scenes.Count - 1);
		}
		Destroy (current);
		SceneManager.LoadScene (sceneName, LoadSceneMode.Additive);
		scenes.Add (sceneName);
		current = GameObject.Find (sceneName);

		if (onFadeOut != null)
		{
			yield return StartCoroutine (onFadeOut (null, duration));
		}
		if (SceneChageEnd != null)
		{
			SceneChageEnd (sceneName);
		}
	}
}

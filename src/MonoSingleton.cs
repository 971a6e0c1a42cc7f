using UnityEngine;

/// <summary>
/// The live instance of T in the scene, or null when there is none; it never makes one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T> ();
			}
			return instance;
		}
	}
}

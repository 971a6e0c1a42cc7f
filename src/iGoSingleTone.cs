using UnityEngine;

/// <summary>
/// The live T in the scene (the popup root), found each time it is asked for.
/// </summary>
public class iGoSingleTone<T> where T : Object
{
	public static T Instance
	{
		get { return Object.FindObjectOfType<T> (); }
	}
}

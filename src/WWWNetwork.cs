using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Talks to the game server and keeps the code and message of its last answer.
/// </summary>
public class WWWNetwork : ClassSingleton<WWWNetwork>
{
	public const string SERVER_TIME_URL = "http://game.example/server/getServerTime.ctv";

	public int MsgCode;
	public string Msg;

	public IEnumerator getServerTime (Action<string> callback)
	{
		WWW www = new WWW (SERVER_TIME_URL);
		yield return www;

		if (www.error != null)
		{
			Debug.LogError ("getServerTime error:" + www.error);
			yield break;
		}
		callback (www.text);
	}

	// The field as text, whether the answer holds it as a string or a number.
	public string GetJsonField (JSONObject json, string field)
	{
		JSONObject value = json [field];
		if (value == null)
		{
			return null;
		}
		return value.str ?? value.ToString ();
	}
}

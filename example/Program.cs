// Starts the game as Unity would load its first scene, runs six simulated seconds and tells what happened.
using System;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Server.StubServer server = Server.StubServer.Start ();
		Environment.SetEnvironmentVariable ("http_proxy", server.ProxyUrl);

		global::Main main = FirstScene.Build ();
		Console.WriteLine ("Language: " + Localization.language);
		BCSceneManager.Instance.SceneChageEnd += name => Console.WriteLine ("Scene: " + name);

		for (int second = 1; second <= 6; second++)
		{
			Host.Run (1f);
			Console.WriteLine ("Server time: " + global::Main.serverTime);
		}
		server.Stop ();
	}
}

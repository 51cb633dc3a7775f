using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Launches the start's own scenes on a fresh engine, in a data folder of the test's own.</summary>
public sealed class TestGame : IDisposable
{
	public readonly string Dir;
	public Commands Commands;

	public TestGame()
	{
		Dir = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
		var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		Environment.SetEnvironmentVariable("GAME_WEB", "http://127.0.0.1:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/");
		free.Stop();
		Launch();
	}

	/// <summary>Starts the program again on the same data folder.</summary>
	public void Launch()
	{
		GameWebServer.Stop();
		EngineHost.Reset();
		EngineHost.Echo = false;
		GameScene.Built = false;
		Start.Boot();
		Commands = new Commands();
	}

	/// <summary>The scene's first T, active or not.</summary>
	public static T Get<T>() where T : Component
	{
		return EngineHost.SceneObjects().SelectMany(g => g.GetComponents<T>()).First();
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines) Commands.Run(line);
	}

	public void Dispose()
	{
		GameWebServer.Stop();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		Environment.SetEnvironmentVariable("GAME_WEB", null);
		Directory.Delete(Dir, true);
	}
}

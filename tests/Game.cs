// Test helper: a fresh game server stand-in in this process for each run, the game pointed at it,
// and the host's commands.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public static class Game
{
	#region Start

	static GameServer.Server s_server;

	/// <summary>
	/// Starts a fresh server (players from its data file) and the first scene as that device.
	/// </summary>
	public static GameServer.Server Start(string deviceId)
	{
		if (s_server != null)
		{
			s_server.Stop();
		}
		s_server = GameHost.StartServer();
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", deviceId);
		if (Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH") == null)
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
		}
		GameHost.Start();
		return s_server;
	}

	/// <summary>
	/// Runs host commands, e.g. Do("click StartBtn", "wait 1").
	/// </summary>
	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			GameHost.Execute(command, TextWriter.Null);
		}
	}

	public static string Screen
	{
		get { return GameHost.Screen(); }
	}

	public static T Get<T>(string nameOrPath) where T : Component
	{
		return GameHost.Find(nameOrPath).GetComponent<T>();
	}

	/// <summary>
	/// One panel's part of the screen.
	/// </summary>
	public static string Panel(string name)
	{
		return Regex.Match(Screen, @"\[" + name + @"\]\n(  .*\n)*").Value;
	}

	/// <summary>
	/// Runs frames until the condition holds, failing after that many seconds.
	/// </summary>
	public static void WaitUntil(Func<bool> condition, float seconds = 10)
	{
		for (float t = 0; !condition(); t += EngineLoop.FrameTime)
		{
			Assert.True(t < seconds, "timed out");
			EngineLoop.Frame();
		}
	}

	#endregion
}

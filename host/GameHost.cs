// Stands in for the Unity player: registers the scenes' root prefabs, loads the first scene, runs
// frames, passes typed input (click, press, type, key, set, touch) to the UI and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class GameHost
{
	#region Scenes

	public const string FirstScene = "Title";

	/// <summary>
	/// Each scene the code loads, with the Resources paths of its root prefabs.
	/// </summary>
	public static void RegisterScenes()
	{
		Application.RegisterScene(FirstScene, "Scene/Title/UIRoot");
		Application.RegisterScene("Game", "Scene/Game/MainCamera", "Scene/Game/UIRoot");
		Application.RegisterScene("UI", "Scene/UI/UIRoot");
	}

	/// <summary>
	/// When no setting names a server, runs the server stand-in here on a free port, on the game's
	/// clock (it moves only as frames run, e.g. with wait, so both count the same bullets), and points
	/// the game at it; then loads the first scene and lets it start.
	/// </summary>
	public static void Start()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			DateTime started = DateTime.Now;
			StartServer().Clock = () => started.AddSeconds(Time.realtimeSinceStartup);
		}
		EngineLoop.Reset();
		RegisterScenes();
		Application.LoadLevel(FirstScene);
		EngineLoop.Frame();
	}

	/// <summary>
	/// Starts a server stand-in (players from its data file) here on a free port and points the
	/// game at it.
	/// </summary>
	public static GameServer.Server StartServer()
	{
		GameServer.Server server = new GameServer.Server();
		server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port + "/{0}");
		return server;
	}

	#endregion

	#region Commands

	/// <summary>
	/// Runs one command line; every command but wait and screen runs one frame after it (a click or
	/// a press is handled in that frame, after Start). Returns false on quit.
	/// </summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string arg = words.Length > 1 ? words[1] : string.Empty;
		GameObject touched;
		Action input = null;
		switch (words[0])
		{
			case "quit":
				return false;
			case "screen":
				output.Write(Screen());
				return true;
			case "wait":
				EngineLoop.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "key":
				EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				break;
			case "click":
				touched = Find(arg);
				input = () => touched.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "press":
			case "release":
				touched = Find(arg);
				input = () => touched.SendMessage("OnPress", words[0] == "press", SendMessageOptions.DontRequireReceiver);
				break;
			case "type":
				int space = arg.IndexOf(' ');
				string name = space < 0 ? arg : arg.Substring(0, space);
				Find(name).GetComponent<UIInput>().value = space < 0 ? string.Empty : arg.Substring(space + 1);
				break;
			case "touch":
			case "untouch":
				string[] xy = arg.Split(' ');
				Input.SetMouse(0, words[0] == "touch", new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0));
				break;
			case "set":
				string[] nameValue = arg.Split(' ');
				// A scroll bar is a slider.
				Find(nameValue[0]).GetComponent<UISlider>().value = float.Parse(nameValue[1], System.Globalization.CultureInfo.InvariantCulture);
				break;
			default:
				throw new ArgumentException("unknown command: " + words[0]);
		}
		EngineLoop.Frame(input);
		return true;
	}

	/// <summary>
	/// The active object with that name, or whose path from a root ends with it; NAME#N is the Nth
	/// such object in screen order (the rows of a list share one name).
	/// </summary>
	public static GameObject Find(string nameOrPath)
	{
		int hash = nameOrPath.LastIndexOf('#');
		int skip = 0;
		if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out skip))
		{
			nameOrPath = nameOrPath.Substring(0, hash);
			skip--;
		}
		foreach (GameObject root in EngineLoop.RootObjects)
		{
			GameObject found = Find(root.transform, root.name, nameOrPath, ref skip);
			if (found != null)
			{
				return found;
			}
		}
		throw new ArgumentException("no active object " + nameOrPath);
	}

	private static GameObject Find(Transform node, string path, string nameOrPath, ref int skip)
	{
		if (!node.gameObject.activeInHierarchy)
		{
			return null;
		}
		if ((node.name == nameOrPath || path.EndsWith("/" + nameOrPath)) && skip-- == 0)
		{
			return node.gameObject;
		}
		for (int i = 0; i < node.childCount; ++i)
		{
			Transform child = node.GetChild(i);
			GameObject found = Find(child, path + "/" + child.name, nameOrPath, ref skip);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	#endregion

	#region Screen

	/// <summary>
	/// Every active panel (an active child of a root object, such as the UI root's panels) with its
	/// labels' text, its sprites' names (in angle brackets), its sliders' values (in square brackets),
	/// its input fields, its toggles and its buttons.
	/// </summary>
	public static string Screen()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject root in EngineLoop.RootObjects)
		{
			for (int i = 0; root.activeSelf && i < root.transform.childCount; ++i)
			{
				Transform panel = root.transform.GetChild(i);
				StringBuilder content = new StringBuilder();
				if (panel.gameObject.activeSelf)
				{
					Describe(panel, string.Empty, content);
				}
				if (content.Length > 0)
				{
					text.AppendLine("[" + panel.name + "]").Append(content);
				}
			}
		}
		return text.ToString();
	}

	private static void Describe(Transform node, string path, StringBuilder text)
	{
		for (int i = 0; i < node.childCount; ++i)
		{
			Transform child = node.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			string childPath = path + child.name;
			UILabel label = child.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
			{
				text.AppendLine("  " + childPath + ": " + label.text.Replace("\n", " "));
			}
			UISprite sprite = child.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			{
				text.AppendLine("  " + childPath + ": <" + sprite.spriteName + ">");
			}
			UISlider slider = child.GetComponent<UISlider>();
			if (slider != null)
			{
				text.AppendLine("  " + childPath + ": [" + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]");
			}
			UIInput input = child.GetComponent<UIInput>();
			if (input != null)
			{
				text.AppendLine("  (input) " + childPath + ": " + input.value);
			}
			UIToggle toggle = child.GetComponent<UIToggle>();
			if (toggle != null)
			{
				text.AppendLine("  (toggle) " + childPath + ": " + (toggle.value ? "on" : "off"));
			}
			if (child.GetComponent<UIButton>() != null || child.GetComponent<UIEventListener>() != null)
			{
				text.AppendLine("  (button) " + childPath);
			}
			Describe(child, childPath + "/", text);
		}
	}

	#endregion
}

// The start: launches the game on the engine stand-in and runs it from typed commands, one a line
// (see README). Options: --android starts it as on Android, --touch moves the ship by touch there.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(Array.IndexOf(args, "--android") >= 0, Array.IndexOf(args, "--touch") >= 0);
		string line;
		while (!EngineHost.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try
			{
				Console.Write(Run(line));
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
	}

	/// <summary>Sets the platform, registers the levels and loads level 0, as the engine does at launch.</summary>
	public static void Start(bool android, bool touch)
	{
		EngineHost.Reset();
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		Levels.touchMode = touch;
		Levels.Register();
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
		EngineHost.LoadLevel(0);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command and gives back what it prints. Input that lasts one frame runs that frame.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "frames":
				EngineHost.Frames(int.Parse(rest));
				return "";
			case "show":
				return Show();
			case "axis":
				Input.SetAxis(words[1], F(words[2]));
				return "";
			case "mouse":
				Input.mousePosition = new Vector3(F(words[1]), F(words[2]));
				return "";
			case "tilt":
				Input.acceleration = new Vector3(F(words[1]), F(words[2]));
				return "";
			case "click":
				if (!EngineHost.Click(rest))
					return "no button \"" + rest + "\" was drawn\n";
				break;
			case "key":
				Input.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				break;
			case "button":
				Input.SetButtonUp(rest);
				break;
			case "type":
				GUI.typed = rest;
				break;
			case "touch":
				Input.touches = new[] { new Touch(int.Parse(words[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2]), new Vector2(F(words[3]), F(words[4]))) };
				break;
			default:
				return "unknown command: " + words[0] + "\n";
		}
		EngineHost.Frames(1);
		return "";
	}

	/// <summary>What the GUI drew last frame, then the live objects.</summary>
	public static string Show()
	{
		StringWriter o = new StringWriter();
		o.WriteLine("level {0}, time scale {1}, speed {2:0.00}, score {3}", EngineHost.loadedLevel, Time.timeScale, GameManager.currentSpeed, GameManager.score);
		foreach (GUI.Drawn d in GUI.lastFrame)
			o.WriteLine("  " + d);
		foreach (GameObject go in EngineHost.objects)
		{
			o.Write("  " + go.name + " [" + go.tag + "] " + go.transform.position);
			Ship ship = go.GetComponent<Ship>();
			if (ship)
				foreach (Stat s in ship.consumables)
					o.Write(", " + s.getReadOut() + (s.enabled ? "" : " (off)"));
			if (ship && ship.invulnerable)
				o.Write(", invulnerable");
			if (go.GetComponent<ModuleMount>())
				o.Write(", facing " + go.transform.forward);
			if (go.GetComponent<PackedSprite>())
				o.Write(", animation " + go.GetComponent<PackedSprite>().currentAnim);
			if (go.GetComponent<ScrollingUVs>())
				o.Write(", scrolling " + go.GetComponent<ScrollingUVs>().uvAnimationRate);
			foreach (AudioSource a in go.transform.GetComponentsInChildren(typeof(AudioSource)))
				if (a.isPlaying)
					o.Write(", playing " + a.clip.name + " at pitch " + a.pitch.ToString("0.00"));
			o.WriteLine();
		}
		return o.ToString();
	}
}

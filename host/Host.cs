using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: starts it in scMenu, runs 60 frames a second of game time and
/// turns commands into mouse and touch input.
/// </summary>
public class Host
{
	const int FPS = 60;

	/// <summary>
	/// Starts the game with the player preferences kept in prefsFile, or with none when it is null.
	/// </summary>
	public Host(string prefsFile = null)
	{
		Engine.Reset(prefsFile);
		Scenes.RegisterAssets();
		Engine.SceneLoader = Scenes.Build;
		Application.LoadLevel("scMenu");
		Wait(2f / FPS);
	}

	/// <summary>
	/// Runs one command (click T, drag T U, tap T, wait S) and returns the report that follows it.
	/// T and U are an object's name or its start, or world coordinates x,y.
	/// </summary>
	public string Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words[0])
			{
				case "click":
					Mouse(Point(words[1]), true);
					Mouse(Input.mousePosition, false);
					break;
				case "drag":
					Vector3 from = Point(words[1]), to = Point(words[2]);
					Mouse(from, true);
					for (int i = 1; i <= FPS / 2; i++)
					{
						Mouse(from + (to - from) * (i / (FPS / 2f)), true);
					}
					Mouse(to, false);
					break;
				case "tap":
					Vector3 p = Point(words[1]);
					foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
					{
						Input.Touches = new[] { new Touch { position = p, phase = phase } };
						Wait(1f / FPS);
					}
					Input.Touches = new Touch[0];
					break;
				case "wait":
					Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				default:
					return "unknown command: " + command + "\n";
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			return "bad command: " + command + " (" + e.Message + ")\n";
		}
		// Frames with no new input, as the engine draws before the player acts again.
		Wait(2f / FPS);
		return Report();
	}

	/// <summary>
	/// The scene's name, each visible TextMesh on screen with its object's name, and the sounds played
	/// since the last report.
	/// </summary>
	public string Report()
	{
		StringBuilder sb = new StringBuilder("scene " + Engine.SceneName + "\n");
		foreach (GameObject go in Engine.Objects)
		{
			TextMesh text = go.GetComponent<TextMesh>();
			Vector3 p = go.transform.position;
			if (text != null && go.renderer.enabled && !string.IsNullOrEmpty(text.text) && Math.Abs(p.x) <= Screen.width / 2 && Math.Abs(p.y) <= Screen.height / 2)
			{
				sb.AppendLine("  " + go.name + ": " + text.text);
			}
		}
		if (Engine.Sounds.Count > 0)
		{
			sb.AppendLine("sounds: " + string.Join(", ", Engine.Sounds));
			Engine.Sounds.Clear();
		}
		return sb.ToString();
	}

	public void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * FPS); i++)
		{
			Engine.Frame(1f / FPS);
		}
	}

	/// <summary>
	/// One frame with the pointer at a screen point and mouse button 0 held or not.
	/// </summary>
	void Mouse(Vector3 screenPoint, bool held)
	{
		Input.mousePosition = screenPoint;
		Input.MouseHeld = held;
		Wait(1f / FPS);
	}

	/// <summary>
	/// The screen point of an object (the first whose name starts with the given one) or of world
	/// coordinates x,y.
	/// </summary>
	static Vector3 Point(string target)
	{
		string[] xy = target.Split(',');
		Vector3 world;
		if (xy.Length == 2)
		{
			world = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
		}
		else
		{
			GameObject go = Engine.Objects.FirstOrDefault(o => o.name.StartsWith(target));
			if (go == null)
			{
				throw new ArgumentException("no object " + target);
			}
			world = go.transform.position;
		}
		return Camera.main.WorldToScreenPoint(world);
	}
}

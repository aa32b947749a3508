// The host's part: starts the program on the Menu scene and turns typed commands, one a line, into the
// device's tilt and touch, frames of time, pause and resume, scene loads and a printout of the scene.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Registers the scene builders before loading Menu, because Application.Load only builds names
	/// found in Application.levels. It then runs one command per input line until Quit sets hasQuit
	/// or the input ends.
	/// </summary>
	public static void Main()
	{
		Scenes.Register();
		Application.Load("Menu");
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				// Any of these leads here and the loop reads the next line: a bad number
				// (FormatException from float.Parse), an unknown command word, or a missing
				// argument (IndexOutOfRangeException).
				Console.WriteLine("usage: tilt X Y | touch X Y | release | wait SECONDS | pause | resume | load NAME | show | quit");
			}
		}
		// Input that ends without "quit" still quits, so OnApplicationQuit goes out either way.
		if (!Application.hasQuit)
		{
			Application.Quit();
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line has no words and maps to "", which does nothing; an unknown word throws, so
		// Main prints the usage.
		switch (words.Length == 0 ? "" : words[0])
		{
		case "tilt":
			Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
			break;
		case "touch":
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
			Input.SetMouseButton(true);
			break;
		case "release":
			Input.SetMouseButton(false);
			break;
		case "wait":
			// Seconds become whole frames of Time.deltaTime: "wait 1.2" runs 60 frames, and zero
			// or a negative time runs none.
			for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0; frames--)
			{
				Application.Frame();
			}
			break;
		case "pause":
		case "resume":
			// The boolean is true for pause and false for resume; only behaviours that have
			// started receive it.
			Application.SendToAll("OnApplicationPause", words[0] == "pause");
			break;
		case "load":
			Application.Load(words[1]);
			break;
		case "show":
			foreach (GameObject shown in GameObject.all.Where(o => o.activeInHierarchy))
			{
				Console.WriteLine(Describe(shown));
			}
			break;
		case "quit":
			Application.Quit();
			break;
		case "":
			break;
		default:
			throw new FormatException();
		}
	}

	/// <summary>
	/// Joins names from the root down with "/", e.g. "Menu/ChooseLanguage/English".
	/// </summary>
	public static string Path(GameObject gameObject)
	{
		Transform parent = gameObject.transform.parent;
		return parent == null ? gameObject.name : Path(parent.gameObject) + "/" + gameObject.name;
	}

	public static GameObject Find(string path)
	{
		// Gives the earliest-made object with that path, or null when none matches.
		return GameObject.all.FirstOrDefault(o => Path(o) == path);
	}

	/// <summary>
	/// Gives one line per object: newlines in the text are escaped so it stays on that line, and a
	/// null text prints as empty.
	/// </summary>
	static string Describe(GameObject shown)
	{
		string text = Path(shown) + " " + shown.transform.position + " scale " + shown.transform.localScale;
		TextMesh mesh = shown.GetComponent<TextMesh>();
		SpriteRenderer renderer = shown.GetComponent<SpriteRenderer>();
		ParticleSystem particle = shown.GetComponent<ParticleSystem>();
		if (mesh != null)
		{
			text += " text \"" + (mesh.text + "").Replace("\n", "\\n") + "\"";
		}
		if (renderer != null)
		{
			text += " sprite " + (renderer.sprite == null ? "none" : renderer.sprite.name);
		}
		if (particle != null)
		{
			text += particle.isPlaying ? " playing" : " stopped";
		}
		return text;
	}

	/// <summary>
	/// InvariantCulture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
	static World()
	{
		Scenes.Register();
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "tests-PlayerPrefs.txt");
	}

	// Loads a scene through the host with fresh progress at the given stage; no frame has run in it yet.
	// The Menu's Save wakes first, as on a device, and lives on across the load.
	public static void Load(string scene, int stage = 0)
	{
		File.Delete(PlayerPrefs.path);
		Do("release", "tilt 0 0", "load Menu", "wait 0.02");
		Save.data = new Save.Data { stageIndex = stage };
		Do("load " + scene);
	}

	// Builds a scene of the test's own and loads it.
	public static void Build(Action build)
	{
		Application.levels["Test"] = build;
		Do("release", "load Test");
	}

	public static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			Host.Run(line);
		}
	}

	public static string Capture(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Do(lines);
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}
}

// Records the messages that reach its object.
class Recorder : MonoBehaviour
{
	public List<string> calls = new List<string>();

	void OnHover() { calls.Add("Hover"); }
	void OnDown() { calls.Add("Down"); }
	void OnPress() { calls.Add("Press"); }
	void OnUp() { calls.Add("Up"); }
	void Ping(object value) { calls.Add("Ping " + (value is UnityEngine.Object ? ((UnityEngine.Object)value).name : value)); }
}

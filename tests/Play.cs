using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's commands on a fresh engine, with a save file of the test's own.</summary>
static class Play {
	public static string prefs;

	/// <summary>The save is given as "Key=value" pairs of the game's keys, without their prefix.</summary>
	public static string Run(string scene, string save, params string[] commands) {
		prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		File.WriteAllLines(prefs, save.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(pair => "BuggyRacing_" + pair));
		PlayerPrefs.path = prefs;
		Host.Start(scene);
		return Then(commands);
	}

	/// <summary>More commands on the same engine; fails on any exception a script threw.</summary>
	public static string Then(params string[] commands) {
		var output = new StringWriter();
		foreach (string command in commands) Host.Execute(command, output);
		Assert.Empty(Engine.errors);
		return output.ToString();
	}

	public static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

	public static string Saved() { return File.ReadAllText(prefs); }
}

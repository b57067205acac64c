using System;
using System.IO;
using System.Linq;
using MahjongHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player at the host: a fresh data folder and a fresh game (as a new run of the program),
/// the host's commands, and what the screen shows.
/// </summary>
public sealed class Player : IDisposable {
	/// <summary>
	/// Each Player has its own data folder, removed by Dispose.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "mahjong-tests", Guid.NewGuid().ToString("N"));
	Host host;

	public Player() {
		Restart();
	}

	/// <summary>Quits and starts the program again on the same data folder.</summary>
	public Player Restart() {
		// The game keeps these in statics, which outlive a host; resetting them makes this a new
		// run. The same statics are why tests can't run in parallel.
		GameSettings.CurrentState = new GameSettings();
		StaticSettingsForMap.MapGame = false;
		Localisation.LanguageLoaded = false;
		Screen.sleepTimeout = 0;
		// A fixed seed makes deals repeat from run to run.
		UnityEngine.Random.seed = 5;
		// The host's log lines are dropped; errors are checked in Engine.Events instead.
		host = new Host(folder, line => { });
		return this;
	}

	public Player Start(string scene) {
		host.Start(scene);
		return this;
	}

	public Player Do(params string[] commands) {
		foreach (string command in commands) host.Run(command);
		return this;
	}

	/// <summary>Free play: the level of the kind, chosen on SelectLevel, then Play.</summary>
	public Player Play(bool oneSided, int level) {
		Start("SelectLevel");
		// The switcher starts two-sided; one press makes it one-sided.
		if (oneSided) Do("press CreateNewGame.PushGameTypeSwitcher");
		// Level 1 is selected first; each right press moves one level on.
		for (int i = 1; i < level; i++) Do("press LevelSelect.PushRightButton");
		return Do("press CreateNewGame.PushPlayButton");
	}

	/// <summary>Taps a lit pair of one kind, turning the pyramid where a tile is free only on the other side.</summary>
	public string[] RemovePair() {
		// Takes the first lit kind with two tiles; throws when no lit pair exists.
		GameObject[] pair = Tiles.Where(tile => tile.renderer.material.name == "LightMaterial").GroupBy(Kind).First(kind => kind.Count() > 1).Take(2).ToArray();
		string[] names = pair.Select(tile => tile.name).ToArray();
		foreach (GameObject tile in pair) {
			Do("tap " + tile.name);
			// A tile still there but not selected is free only from the other side, so turn and
			// tap again. After the second tap the tile is destroyed, hence the null check.
			if (tile != null && tile.transform.FindChild("select") == null) Do("swipe left " + tile.name, "tap " + tile.name);
		}
		return names;
	}

	/// <summary>Removes every pair, shuffling when no pair is lit, until won or lost.</summary>
	public Player Solve() {
		// Thirty moves cap the loop should it never end; it also stops at the lose message.
		for (int moves = 0; moves < 30 && Tiles.Length > 0 && !Shown("YouLooseMessage"); moves++) {
			if (Tiles.Where(tile => tile.renderer.material.name == "LightMaterial").GroupBy(Kind).Any(kind => kind.Count() > 1)) RemovePair();
			else Do("press levelBuild.PushShuffleButton");
		}
		return this;
	}

	public static GameObject[] Tiles { get { return GameObject.FindGameObjectsWithTag("block"); } }
	public static string Kind(GameObject tile) { return tile.name.Split('_')[6]; }
	public static string Scene { get { return Application.loadedLevelName; } }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }
	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
	public static bool Playing(string name) { return Find(name).audio.isPlaying; }
	public static bool Opened(string url) { return Engine.Events.Contains("open URL: " + url); }
	public static T Script<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static GameObject Child(string parent, string name) { return Find(parent).transform.FindChild(name).gameObject; }
	public static bool Selected(string tile) { return Find(tile).transform.FindChild("select") != null; }

	public void Dispose() {
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
		// Any logged error fails the test even when its asserts passed.
		Assert.DoesNotContain(Engine.Events, line => line.StartsWith("error:"));
	}
}

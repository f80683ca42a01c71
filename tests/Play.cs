/*
 * Base for the tests: each instance resets the player loop and captures console output. Its
 * helpers start the game in a market and scene, send lines, run frames, and read active objects,
 * texts, money and the scene. Parallel runs are disabled because Console.SetOut and the loop are
 * shared process-wide.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the game afresh through the example's scenes and plays it with typed lines.
public abstract class Play {
	protected readonly StringWriter output = new StringWriter ();

	protected Play () {
		PlayerLoop.Reset ();
		// Capturing output per test lets assertions search what the ad networks and URL opening
		// printed.
		Console.SetOut (output);
	}

	protected static void Start (Market market = Market.GooglePlay, string scene = null) {
		Program.Start (market);
		if (scene != null) Do ("load " + scene);
	}

	protected static void Do (string line) { Program.Do (line); }

	protected static void Frame () { PlayerLoop.Run (Program.Frame); }

	protected static bool Shown (string name) { return PlayerLoop.Active ().Any (o => o.name == name); }

	protected static string Text (string name) { return PlayerLoop.Active ().First (o => o.name == name).GetComponent<Text> ().text; }

	protected static int Money { get { return UnityEngine.Object.FindObjectOfType<PlayerMoney> ().GetMoney (); } }

	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name; } }
}

// The start: opens the game as Unity would (Boot builds the first scene) and runs frames until the first level has
// loaded and its fade-out has run, printing the game's log, the loading percentage each time it changes and the
// level it ended in.
using System;
using UnityEngine;

static class Start
{
	static int Main()
	{
		Boot.Open();
		string shown = null;
		bool loaded = Host.RunUntil(() =>
		{
			string percentage = UIManager.Instance == null ? null : UIManager.Instance.loadingPercentageLabel.text;
			if (percentage != shown && !string.IsNullOrEmpty(percentage)) Console.WriteLine("Loading " + percentage);
			shown = percentage;
			return Boot.levelLoaded;
		}, 100000);
		Console.WriteLine(loaded ? "Level loaded: " + Application.loadedLevelName : "The level did not finish loading");
		return loaded ? 0 : 1;
	}
}

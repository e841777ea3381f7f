/*
 * Drives the example without a player: after loading, it steps the engine frame by frame, feeds
 * the held key through Input and watches the PA AudioSource for new lines. It then prints the
 * player's movement and whether the special PA set was recorded as played.
 */
using System;
using System.IO;
using UnityEngine;

// The host: loads the scene and runs 60 s of game time, holding "w" from 5 s to 20 s; any logged error exits 1.
public static class Program
{
	public static int Main()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ExampleGame");
		ExampleScene.Load();

		Vector3 start = ExampleScene.player.transform.position;
		int paLines = 0;
		bool paWasPlaying = false;
		for (int frame = 0; frame < 3000; frame++)
		{
			// Set before Step so that frame's updates see the key; frames 250 to 999 hold it.
			Input.SetKey("w", (frame >= 250) && (frame < 1000));
			EngineHost.Step();
			bool paPlaying = ExampleScene.paSource.isPlaying;
			// A line counts only when playback goes from stopped to playing, so a clip starting on
			// the same step another ends is missed.
			if (paPlaying && !paWasPlaying)
			{
				paLines++;
				Console.WriteLine("[" + Time.time.ToString("F2") + " s] PA plays " + ExampleScene.paSource.clip.name);
			}
			paWasPlaying = paPlaying;
		}

		Console.WriteLine("Player moved from " + start + " to " + ExampleScene.player.transform.position);
		Console.WriteLine("PA lines played: " + paLines + " (special set played: " + (ExampleScene.savedSettings.mv_dialogSetLastPlayedTime[0] >= 0f) + ")");
		if (Debug.Errors.Count > 0)
		{
			Console.WriteLine(Debug.Errors.Count + " error(s):");
			foreach (string error in Debug.Errors)
			{
				Console.WriteLine("  " + error);
			}
			return 1;
		}
		return 0;
	}
}

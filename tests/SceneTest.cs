using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a freshly loaded example scene; all tests share one temporary persistentDataPath
// (the save system reads it once), emptied before each test.
public abstract class SceneTest
{
	static readonly string s_dataPath = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid().ToString("N"));

	static SceneTest()
	{
		Application.persistentDataPath = s_dataPath;
	}

	protected SceneTest()
	{
		EngineHost.Reset();
		foreach (string file in Directory.GetFiles(Application.persistentDataPath))
		{
			File.Delete(file);
		}
		ExampleScene.Load();
	}
}

/*
 * Tests the save path end to end: component state through the Serializer in both string and byte[]
 * form, the settings kept in the prefs file and re-read on a fresh scene load, save metadata,
 * achievements, and the file-backed save system with its events. Reload resets the engine but
 * keeps files on disk, so a value only counts as persisted if it survives that reset. DataFiles
 * counts what sits in persistentDataPath. MovementTimers reads a component's live values back
 * through the same serializer. SaveEvents records save-system events in the order they are raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galaxy.Api;
using Steamworks;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
	// A new scene load that keeps the files in persistentDataPath.
	static void Reload()
	{
		// The host is reset before the scene is loaded again. Debug.Errors is empty after a
		// reload, as CorruptPrefsAreReplaced shows, so errors can be counted again after each
		// reload.
		EngineHost.Reset();
		ExampleScene.Load();
	}

	static string[] DataFiles()
	{
		// Only files directly in the folder are returned, as full paths, and subdirectories are
		// not counted. The Single and Empty checks therefore break if any other file is written
		// there.
		return Directory.GetFiles(Application.persistentDataPath);
	}

	static float[] MovementTimers<T>()
	{
		// The movement component is serialized in format T and deserialized again, because its
		// timers are read only through the save data. The array order is aim-mode, sprint,
		// sight-cones, which is the constructor order the round-trip test relies on for (1, 2,
		// -1).
		PlayerMovementSaveData data = Serializer.singleton.GetDeserializedData<PlayerMovementSaveData, T>(ExampleScene.playerMovement.GetSaveData<T>());
		return new float[] { data.m_aimModeTime, data.m_sprintTime, data.m_sightConesTime };
	}

	// Each component's state goes out and comes back, as json and as bytes.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ComponentStateRoundTripsThroughSerializer(bool asBytes)
	{
		// The flag picks the format T: byte[] for true, string (json) for false.
		if (asBytes)
		{
			RoundTrip<byte[]>();
		}
		else
		{
			RoundTrip<string>();
		}
	}

	static void RoundTrip<T>()
	{
		// Non-default values are set before capturing, so a restore that did nothing could not
		// pass.
		BTVoiceManager npc = ExampleScene.npcVoice;
		npc.mv_conversationState = eConversationState.Spoke;
		npc.mv_desiredObjectState[0] = eGiveObjectState.GivenDiscussed;
		npc.mv_gunGiveState = eGiveObjectState.Given;
		npc.mv_convChoiceBankValid[2] = false;
		T npcData = npc.GetSaveData<T>();
		ExampleScene.tutorialManager.mv_tutorialTextOn = false;
		T tutorialData = ExampleScene.tutorialManager.GetSaveData<T>();
		// Movement data is built directly rather than taken from the component, so the expected
		// timers are known numbers.
		T movementData = Serializer.singleton.GetSerializedData<T>(new PlayerMovementSaveData(1f, 2f, -1f));

		// Every captured field is put back to a default so the restore has a visible effect to
		// check.
		npc.mv_conversationState = eConversationState.HasntTalked;
		npc.mv_desiredObjectState[0] = eGiveObjectState.NotGiven;
		npc.mv_gunGiveState = eGiveObjectState.NotGiven;
		// A fresh all-false array replaces the old one. The later check expects true at every
		// index except 2, so those values must come from the save data and not from this array.
		npc.mv_convChoiceBankValid = new bool[6];
		ExampleScene.tutorialManager.mv_tutorialTextOn = true;
		EngineHost.Step();
		// A body is picked up first so the restore has a carried body to drop.
		ExampleScene.playerMovement.PickupBody(ExampleScene.npcCore);
		Assert.NotNull(ExampleScene.player.GetComponentInChildren<CarriedBody>());

		npc.RestoreFromSave(npcData);
		ExampleScene.tutorialManager.RestoreFromSave(tutorialData);
		ExampleScene.playerMovement.RestoreFromSave(movementData);
		// The timers are checked straight after the restore, before the next step.
		Assert.Equal(new[] { 1f, 2f, -1f }, MovementTimers<T>());
		EngineHost.Step();

		Assert.Equal(eConversationState.Spoke, npc.mv_conversationState);
		// Only index 0 was changed, so index 1 must still hold NotGiven.
		Assert.Equal(new[] { eGiveObjectState.GivenDiscussed, eGiveObjectState.NotGiven }, npc.mv_desiredObjectState);
		Assert.Equal(eGiveObjectState.Given, npc.mv_gunGiveState);
		Assert.Equal(new[] { true, true, false, true, true, true }, npc.mv_convChoiceBankValid);
		Assert.False(ExampleScene.tutorialManager.mv_tutorialTextOn);
		// restoring the player drops the carried body prop
		Assert.Null(ExampleScene.player.GetComponentInChildren<CarriedBody>());
		Assert.Empty(Debug.Errors);
	}

	// Data that can't be read is logged by the serializer and each component, and changes nothing.
	[Fact]
	public void UnreadableDataIsLoggedAndLeavesStateAlone()
	{
		// Known non-default state, including valid movement timers, is set first so any change
		// made by the bad restores would show.
		ExampleScene.npcVoice.mv_conversationState = eConversationState.Spoke;
		ExampleScene.tutorialManager.mv_tutorialTextOn = false;
		ExampleScene.playerMovement.RestoreFromSave(Serializer.singleton.GetSerializedData<byte[]>(new PlayerMovementSaveData(1f, 2f, 3f)));

		// Broken json goes to the string overload and four unreadable bytes go to the byte[]
		// overload.
		ExampleScene.npcVoice.RestoreFromSave("{not json");
		ExampleScene.tutorialManager.RestoreFromSave("{not json");
		ExampleScene.playerMovement.RestoreFromSave(new byte[] { 1, 2, 3, 4 });

		Assert.Equal(eConversationState.Spoke, ExampleScene.npcVoice.mv_conversationState);
		Assert.False(ExampleScene.tutorialManager.mv_tutorialTextOn);
		Assert.Equal(new[] { 1f, 2f, 3f }, MovementTimers<byte[]>());
		// There is one error per bad restore. Each component logs under its own name, so npcVoice
		// appears as "EnemyCore" and playerMovement as "PlayerCore".
		Assert.Equal(3, Debug.Errors.Count);
		foreach (string component in new[] { "EnemyCore", "TutorialTextRemindersManager", "PlayerCore" })
		{
			Assert.Contains(Debug.Logs, l => l.StartsWith(component + ".RestoreFromSave: Error"));
		}
	}

	// The debugging list records each (de)serialization between its header lines; other types are refused.
	[Fact]
	public void SerializerDebuggingListsEachSerialization()
	{
		Serializer serializer = Serializer.singleton;
		// The label passed here is printed in both the header line and the footer line of the
		// report.
		serializer.StartDebugging("save");
		// Two serializations succeed and two deserializations fail, all four inside the debugging
		// session.
		ExampleScene.tutorialManager.GetSaveData<string>();
		ExampleScene.tutorialManager.GetSaveData<byte[]>();
		ExampleScene.tutorialManager.RestoreFromSave("{");
		ExampleScene.tutorialManager.RestoreFromSave(new byte[] { 1, 2, 3 });
		string report = serializer.EndDebugging("save");

		// A success records the data type name and the json. The json shows the tutorial text
		// still at its default of true.
		Assert.StartsWith("***** STARTING SERIALIZER DEBUGGING (save) ******\nTutorialTextRemindersManagerSaveData: json={\"m_tutorialTextOn\":true}\nTutorialTextRemindersManagerSaveData: bytes=", report);
		Assert.Contains("\nGetSerializedData < TutorialTextRemindersManagerSaveData, String >: String FAILED: json={\nException: ", report);
		// A failed byte[] read prints the bytes as hex with no separators, so {1, 2, 3} appears as
		// "010203".
		Assert.Contains("\nByte[] FAILED: bytes=010203\nException: ", report);
		Assert.EndsWith("\n***** ENDING SERIALIZER DEBUGGING (save) ******", report);
		serializer.StartDebugging("next");
		// A session with nothing recorded gives just the header and footer joined by "\n". Nothing
		// from the earlier session carries over.
		Assert.Equal("***** STARTING SERIALIZER DEBUGGING (next) ******\n***** ENDING SERIALIZER DEBUGGING (next) ******", serializer.EndDebugging("next"));

		// Only string and byte[] are accepted as formats. An int throws in both directions.
		Assert.Throws<InvalidOperationException>(() => serializer.GetSerializedData<int>(new PlayerMovementSaveData()));
		Assert.Throws<InvalidOperationException>(() => serializer.GetDeserializedData<PlayerMovementSaveData, int>(1));
	}

	// The metadata records the game; CombinedData carries it through the serializer.
	[Fact]
	public void SaveMetaDataRecordsTheGameAndSerializesInCombinedData()
	{
		// Time is advanced first, and GetTime is later compared with whatever Time.time the run
		// leaves.
		EngineHost.Run(50);
		ExampleScene.debugCheats.m_spawnSetUsedLastTime = 2;
		ExampleScene.centralSystems.GetComponent<DifficultyLevelManager>().mv_currentDifficultyLevel = eDifficultyLevels.Hard;
		ExampleScene.moralitySystem.mv_moralityIsaac = ePreacherMorality.Dark;
		ExampleScene.savedSettings.m_endingsAchievedCount = 3;
		PlayerCharSetup look = ExampleScene.player.GetComponent<PlayerCharSetup>();
		look.mv_gender = ePlayerGender.Female;
		look.mv_skinShade = ePlayerSkinShade.Dark;
		SaveMetaData created = new SaveMetaData();
		// CreateSaveData reads the scene state set above. The 7 comes back as the last spawn save
		// id.
		created.CreateSaveData(new PPObjectManager(), 7);

		// The metadata is wrapped with an empty SaveData and sent as bytes through the Serializer
		// and back.
		byte[] bytes = Serializer.singleton.GetSerializedData<byte[]>(new CombinedData(new SaveData(), created));
		CombinedData loaded = Serializer.singleton.GetDeserializedData<CombinedData, byte[]>(bytes);
		SaveMetaData meta = loaded.saveMetaData;

		Assert.NotNull(loaded.saveData);
		Assert.Equal(ExampleScene.debugCheats.GetStoredRandomSeed(), meta.GetSeed());
		Assert.Equal(Time.time, meta.GetTime());
		Assert.Equal(eDifficultyLevels.Hard, meta.GetDifficulty());
		Assert.True(meta.GetStartedInTutorial());
		Assert.Equal(2, meta.GetStartingSpawnLocationIndex());
		// The scenario is derived from the morality values rather than stored from a single field.
		// Setting Dark above gives this combined value.
		Assert.Equal(eNarrativeScenario.IsaacDarkRebeccaLight, meta.GetNarrativeScenario());
		Assert.Equal(3, meta.GetEndingsAchievedCount());
		Assert.Equal(7, meta.GetLastSpawnSaveId());
		Assert.Equal(ePlayerGender.Female, meta.GetGender());
		Assert.Equal(ePlayerSkinShade.Dark, meta.GetSkinShade());
		Assert.NotNull(meta.GetPPObjectManagerSaveData());
	}

	// Defaults on start; saved settings go to the prefs file and the next scene load reads them back.
	[Fact]
	public void SavedSettingsAreReadBackOnNextLoad()
	{
		SavedSettings settings = ExampleScene.savedSettings;
		Assert.True(settings.m_tutorialTextOn);
		Assert.Equal(new[] { 1f, 0.4f, 0.5f }, new[] { settings.m_masterVolume, settings.m_musicVolume, settings.m_sfxVolume });
		Assert.Equal(-1, settings.m_savedGameAvailableID);
		Assert.False(settings.AnyEndingAchieved());
		// Nothing is written to disk on start. A file appears only when SaveSettings runs.
		Assert.Empty(DataFiles());

		settings.m_tutorialTextOn = false;
		settings.m_orientToMouseMovementOn = false;
		// Master volume is set through the MusicManager, yet it reads back as m_masterVolume 0.3
		// after the reload.
		ExampleScene.gameController.GetComponent<MusicManager>().SetMasterVolume(0.3f);
		settings.m_musicVolume = 0.2f;
		settings.m_sfxVolume = 0.7f;
		settings.m_conversationVolume = 0.6f;
		settings.m_paVolume = 0.8f;
		settings.SetVsync(2);
		settings.m_endingChapterTitleAchieved[0] = true;
		settings.mv_totalGameplayTime = 42f;
		settings.mv_dialogSetLastPlayed[3] = 1;
		// The recently played line is stored in the settings, and after the reload it shows up in
		// the alarm system's list.
		settings.mv_lineRecentlyPlayed[0] = "PA_Line_1";
		ExampleScene.debugCheats.m_spawnSetUsedLastTime = 2;
		settings.SaveSettings();
		// Every setting, including the debug-cheat spawn index, goes into this one prefs file.
		Assert.Single(DataFiles());

		Reload();
		settings = ExampleScene.savedSettings;
		Assert.False(settings.m_tutorialTextOn);
		Assert.False(settings.m_orientToMouseMovementOn);
		Assert.Equal(new[] { 0.3f, 0.2f, 0.7f, 0.6f, 0.8f }, new[] { settings.m_masterVolume, settings.m_musicVolume, settings.m_sfxVolume, settings.m_conversationVolume, settings.m_paVolume });
		Assert.Equal(2, settings.m_savedVsyncLevel);
		Assert.Equal(2, QualitySettings.vSyncCount);
		Assert.True(settings.AnyEndingAchieved());
		Assert.Equal(42f, settings.mv_totalGameplayTime);
		Assert.Equal(1, settings.mv_dialogSetLastPlayed[3]);
		Assert.Equal(new[] { "PA_Line_1" }, ExampleScene.alarmSystem.mv_lineRecentlyPlayedList);
		Assert.Equal(2, ExampleScene.debugCheats.m_spawnSetUsedLastTime);
		// This field was never set before saving, so it stays at -1.
		Assert.Equal(-1, settings.m_lastLevelStartNoteShown);
		Assert.Empty(Debug.Errors);
	}

	// An older settings version reads only the blocks of its version; newer fields keep the defaults.
	[Fact]
	public void OlderSettingsVersionReadsOnlyItsBlocks()
	{
		SavedSettings settings = ExampleScene.savedSettings;
		settings.m_tutorialTextOn = false;
		settings.m_musicVolume = 0.2f;
		settings.SetVsync(2);
		settings.mv_totalGameplayTime = 42f;
		settings.SaveSettings();
		// The stored version is overwritten with 23 after saving. On reload, tutorial text is
		// still read, while music volume, vsync and gameplay time keep their defaults of 0.4, 0
		// and 0.
		PPPlayerPrefs.singleton.SetInt("settingsVersion", 23);
		PPPlayerPrefs.singleton.Save();

		Reload();
		settings = ExampleScene.savedSettings;
		Assert.False(settings.m_tutorialTextOn);
		Assert.Equal(0.4f, settings.m_musicVolume);
		Assert.Equal(0, settings.m_savedVsyncLevel);
		Assert.Equal(0f, settings.mv_totalGameplayTime);
	}

	// Vsync 0-2 is applied and kept; anything else is logged and changes nothing.
	[Theory]
	[InlineData(2, true)]
	[InlineData(5, false)]
	[InlineData(-1, false)]
	public void SetVsyncAcceptsOnlyZeroToTwo(int level, bool accepted)
	{
		ExampleScene.savedSettings.SetVsync(level);

		// A rejected level leaves the start values: vSyncCount 1 and saved level 0. The error text
		// ends with the level, for example "Vsync value out of range! 5".
		Assert.Equal(accepted ? level : 1, QualitySettings.vSyncCount);
		Assert.Equal(accepted ? level : 0, ExampleScene.savedSettings.m_savedVsyncLevel);
		Assert.Equal(accepted ? 0 : 1, Debug.Errors.Count(e => e == "Vsync value out of range! " + level));
	}

	// Saved bindings are loaded into the action set on the next scene load.
	[Fact]
	public void SavedBindingsAreRestored()
	{
		// One binding per line in the form Action=Key.X. Here sprint is bound to R.
		ExampleScene.savedSettings.mv_bindingsSaveData = "Sprint=Key.R\n";
		ExampleScene.savedSettings.SaveSettings();

		Reload();
		// A key stays held until set false, and the pressed state is only read after a step. Left
		// shift does not press sprint after the reload, but R does.
		Input.SetKey("left shift", true);
		EngineHost.Step();
		Assert.False(ExampleScene.gameInput.m_actionSet.sprint.IsPressed);
		Input.SetKey("r", true);
		EngineHost.Step();
		Assert.True(ExampleScene.gameInput.m_actionSet.sprint.IsPressed);
	}

	// Prefs that can't be read are deleted and replaced by a fresh prefs file; settings start from the defaults.
	[Fact]
	public void CorruptPrefsAreReplaced()
	{
		ExampleScene.savedSettings.m_tutorialTextOn = false;
		ExampleScene.savedSettings.SaveSettings();
		string prefsFile = Assert.Single(DataFiles());
		byte[] garbage = { 0xDE, 0xAD, 0xBE, 0xEF };
		// The prefs file is overwritten with four bytes that the serializer cannot read.
		File.WriteAllBytes(prefsFile, garbage);

		Reload();
		Assert.Contains("Player prefs could not be read, deleting them", Debug.Errors);
		Assert.True(ExampleScene.savedSettings.m_tutorialTextOn);
		// The file now deserializes to an empty dictionary, so a fresh prefs file was written in
		// place of the unreadable one.
		Assert.Empty(Serializer.singleton.GetDeserializedData<Dictionary<string, object>, byte[]>(File.ReadAllBytes(prefsFile)));

		// A second reload logs nothing, which shows the replacement file is readable.
		Reload();
		Assert.Empty(Debug.Errors);
	}

	// Finishing the tutorial is saved; erasing defaults the progress (not the settings) and deletes the save game.
	[Fact]
	public void TutorialCompletedEndingsAndErase()
	{
		// No SaveSettings call is made, so the completed flag surviving the reload shows this call
		// saves on its own.
		ExampleScene.savedSettings.SetTutorialSectionCompleted();
		Reload();
		SavedSettings settings = ExampleScene.savedSettings;
		Assert.True(settings.m_completedTutorialSection);
		Assert.False(settings.m_tobiiTutorialOn);

		settings.m_endingChapterTitleAchieved[0] = true;
		settings.m_endingsAchievedCount = 1;
		settings.m_tutorialTextOn = false;
		Assert.True(settings.AnyEndingAchieved());
		SteamSaveSystem.singleton.Save(new byte[] { 1 });
		// The flag starts true so that a result that never arrives fails the check. The handler
		// runs before the assert, so ExistsAsync reports at once here.
		bool exists = true;
		Action<bool> onExist = e => exists = e;
		SteamSaveSystem.singleton.d_ExistResult += onExist;
		settings.ErasePlayerSavedData();
		SteamSaveSystem.singleton.ExistsAsync();
		SteamSaveSystem.singleton.d_ExistResult -= onExist;

		Assert.False(exists);
		Assert.False(settings.AnyEndingAchieved());
		Assert.Equal(0, settings.m_endingsAchievedCount);
		Assert.False(settings.m_completedTutorialSection);
		// Erasing leaves settings alone, so tutorial text stays off.
		Assert.False(settings.m_tutorialTextOn);
	}

	// An award reaches Steam, or GOG Galaxy when its client started before the scene.
	[Theory]
	[InlineData(false, 101)]
	[InlineData(true, 102)]
	public void AwardAchievementReachesThePlatform(bool gog, int achievement)
	{
		if (gog)
		{
			// The Galaxy client is started after the reset and before the load, so the new scene
			// sees it.
			EngineHost.Reset();
			GalaxyInstance.Init();
			ExampleScene.Load();
		}

		ExampleScene.savedSettings.AwardAchievement(achievement);

		// Exactly one platform stores "ACH_" plus the id, for example "ACH_102" on GOG Galaxy.
		Assert.Equal(!gog, SteamUserStats.IsStored("ACH_" + achievement));
		Assert.Equal(gog, GalaxyInstance.Stats().IsStored("ACH_" + achievement));
	}

	// Records the save system's events.
	sealed class SaveEvents : IDisposable
	{
		/// <summary>
		/// The save systems are singletons, so Dispose removes the same handlers. Otherwise a
		/// recorder would keep receiving events in later tests.
		/// </summary>
		readonly BaseSaveSystem m_system;
		public readonly List<string> m_events = new List<string>();

		public SaveEvents(BaseSaveSystem system)
		{
			m_system = system;
			system.d_ExistResult += OnExist;
			system.d_SaveSucceeded += OnSaveSucceeded;
			system.d_SaveFailed += OnSaveFailed;
			system.d_SaveSystemError += OnError;
			system.d_DataLoaded += OnDataLoaded;
			system.d_PlayerPrefsLoaded += OnPrefsLoaded;
			system.d_PlayerPrefsSaveSucceeded += OnPrefsSaved;
		}

		void OnExist(bool exists) { m_events.Add("Exist " + exists); }
		void OnSaveSucceeded() { m_events.Add("SaveSucceeded"); }
		void OnSaveFailed(bool withDialog) { m_events.Add("SaveFailed " + withDialog); }
		void OnError(SaveSystemErrorCodes code, string message) { m_events.Add("Error " + code); }
		/// <summary>
		/// BitConverter.ToString joins hex pairs with dashes, so {1, 2, 3} becomes "01-02-03".
		/// </summary>
		void OnDataLoaded(byte[] data) { m_events.Add("DataLoaded " + BitConverter.ToString(data)); }
		/// <summary>
		/// Only the length of the prefs data is recorded, not its content.
		/// </summary>
		void OnPrefsLoaded(byte[] data) { m_events.Add("PrefsLoaded " + data.Length); }
		void OnPrefsSaved() { m_events.Add("PrefsSaved"); }

		public void Dispose()
		{
			m_system.d_ExistResult -= OnExist;
			m_system.d_SaveSucceeded -= OnSaveSucceeded;
			m_system.d_SaveFailed -= OnSaveFailed;
			m_system.d_SaveSystemError -= OnError;
			m_system.d_DataLoaded -= OnDataLoaded;
			m_system.d_PlayerPrefsLoaded -= OnPrefsLoaded;
			m_system.d_PlayerPrefsSaveSucceeded -= OnPrefsSaved;
		}
	}

	// Save game and prefs files in persistentDataPath, each call raising its event.
	[Fact]
	public void SteamSaveFilesRaiseTheirEvents()
	{
		SteamSaveSystem system = SteamSaveSystem.singleton;
		using (SaveEvents recorder = new SaveEvents(system))
		{
			system.Save(new byte[] { 1, 2, 3 });
			Assert.Single(DataFiles());
			system.ExistsAsync();
			system.LoadSaveData();
			system.Delete();
			system.ExistsAsync();
			system.LoadSaveData();
			// After the delete, the existence check reports False and the load raises only the
			// error, with no DataLoaded event.
			Assert.Equal(new[] { "SaveSucceeded", "Exist True", "DataLoaded 01-02-03", "Exist False", "Error SAVE_FILE_MISSING" }, recorder.m_events);
			Assert.Contains(Debug.Errors, e => e.StartsWith("Save system error SAVE_FILE_MISSING"));
			recorder.m_events.Clear();

			// Prefs are a serialized Dictionary<string, object>. Loading them fills
			// PPPlayerPrefs.singleton.
			byte[] prefs = Serializer.singleton.GetSerializedData<byte[]>(new Dictionary<string, object> { { "key", 5 } });
			system.SavePlayerPrefs(prefs);
			system.LoadPlayerPrefs();
			Assert.Equal(5, PPPlayerPrefs.singleton.GetInt("key"));
			system.DeletePrefs();
			system.LoadPlayerPrefs();
			// Loading after DeletePrefs raises no event at all. Both files are gone afterwards.
			Assert.Equal(new[] { "PrefsSaved", "PrefsLoaded " + prefs.Length }, recorder.m_events);
			Assert.Empty(DataFiles());
		}
	}

	// A save that can't be written reports UNKNOWN_ERROR_SAVING and fails.
	[Fact]
	public void UnwritableSaveRaisesErrorAndFailure()
	{
		SteamSaveSystem system = SteamSaveSystem.singleton;
		// A first save creates the file and gives its path. A directory is then put at that path
		// so the next write fails.
		system.Save(new byte[] { 1 });
		string saveFile = Assert.Single(DataFiles());
		File.Delete(saveFile);
		Directory.CreateDirectory(saveFile);
		try
		{
			using (SaveEvents recorder = new SaveEvents(system))
			{
				system.Save(new byte[] { 1 });
				// The error is raised before the failure, with withDialog false.
				Assert.Equal(new[] { "Error UNKNOWN_ERROR_SAVING", "SaveFailed False" }, recorder.m_events);
			}
		}
		finally
		{
			// The directory is removed even if an assertion fails, so later saves can write the
			// file again.
			Directory.Delete(saveFile);
		}
	}

	// Off their platform the console save systems throw on every call; Xbox's Update does nothing.
	[Fact]
	public void ConsoleSaveSystemsRefuseOffPlatform()
	{
		foreach (BaseSaveSystem system in new BaseSaveSystem[] { SonySaveSystem.singleton, XboxOneSaveSystem.singleton })
		{
			string platform = (system is SonySaveSystem) ? "PSN" : "Xbox One";
			Action[] calls = { system.Initialize, system.Terminate, system.ExistsAsync, () => system.Delete(), system.DeletePrefs,
				() => system.Save(new byte[1]), system.LoadSaveData, system.LoadPlayerPrefs, () => system.SavePlayerPrefs(new byte[1]) };
			foreach (Action call in calls)
			{
				// Assert.Throws<Exception> requires exactly System.Exception, not a subclass. Each
				// of the nine calls must throw it with this message prefix.
				Assert.StartsWith(platform + " save system should not be used", Assert.Throws<Exception>(call).Message);
			}
		}
		// Update is the one call where the two systems differ: Sony's throws and Xbox's returns.
		Assert.Throws<Exception>(() => SonySaveSystem.singleton.Update());
		XboxOneSaveSystem.singleton.Update();
	}
}

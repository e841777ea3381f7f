/*
 * Checks NPC and PA voice behaviour in the example scene: talking to the NPC, giving it objects,
 * follow chatter, PA special lines, the PA shutting off near the NPC, the behaviour-tree voice
 * tasks, and selection gizmos. Tests build trees from task objects with Tree and feed them 0.1 s
 * synthetic clips from Clips and Voice. Starts detects line starts and also fills m_times for
 * timing checks. Many tests set frameTime so frame counts map to seconds; at 0.1 s, Run(25) is 2.5
 * s. The RandomPP seed is fixed where order is shuffled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Samples;
using Xunit;
using static ExampleScene;
using static UnityEngine.EngineHost;
using static BehaviorDesigner.Runtime.Tasks.TaskStatus;
using static eConversationState;
using static eGiveObjectState;
using static ePreacherMorality;

public class VoiceTests : SceneTest
{
	/// <summary>
	/// Player positions the tests treat as inside and outside the NPC's talking range.
	/// </summary>
	static readonly Vector3 s_near = new Vector3(3f, 0f, 2f), s_far = new Vector3(30f, 0f, 30f);
	AudioSource NpcAudio => npc.GetComponent<AudioSource>();
	/// <summary>
	/// Start times for the last list Starts returned, index for index; cleared on each call.
	/// </summary>
	readonly List<float> m_times = new List<float>();

	/// <summary>
	/// 4410 mono samples at 44100 Hz, so every clip lasts 0.1 s and only the name differs.
	/// </summary>
	static AudioClip[] Clips(params string[] names) => names.Select(n => AudioClip.Create(n, 4410, 1, 44100, false)).ToArray();

	// 0.1 s lines, no delays, in order; unused clip arrays empty.
	static BTPAVBasicPlayer Voice(bool onPA, params string[] lines)
	{
		BTPAVBasicPlayer voice = new BTPAVBasicPlayer { m_playOnPA = onPA, m_delayBtwnCoreDlgMin = 0f, m_delayBtwnCoreDlgMax = 0f, m_playDialogInOrder = true };
		// Empties every public AudioClip[] field by reflection so only the sets a test fills can
		// play; m_coreDialog is one of them, hence it is assigned after the loop.
		foreach (var field in typeof(BTPAVBasicPlayer).GetFields().Where(f => f.FieldType == typeof(AudioClip[])))
			field.SetValue(voice, new AudioClip[0]);
		voice.m_coreDialog = Clips(lines);
		return voice;
	}

	/// <summary>
	/// Enabled at once, so the tasks run from the next Step.
	/// </summary>
	static BehaviorTree Tree(GameObject owner, params Task[] tasks)
	{
		var tree = owner.AddComponent<BehaviorTree>();
		tree.m_tasks.AddRange(tasks);
		tree.EnableBehavior();
		return tree;
	}

	// Steps until count clips start: a voice line moves the voice end time, other clips start the source.
	List<string> Starts(bool onPA, int count, int maxFrames)
	{
		BTVoiceManager voice = onPA ? paVoice : npcVoice;
		AudioSource source = onPA ? paSource : NpcAudio;
		var lines = new List<string>();
		m_times.Clear();
		// Baselines are read before stepping so a start on the first frame still counts.
		float endTime = voice.mv_currentVoiceEndTime;
		bool playing = source.isPlaying;
		// Stops at count starts or maxFrames; an empty result means nothing started in the window.
		for (int i = 0; i < maxFrames && lines.Count < count; i++)
		{
			Step();
			// A voice line shows as a new voice end time; clips that leave it unchanged, such as
			// static, show as the source going from stopped to playing.
			if (voice.mv_currentVoiceEndTime != endTime || (source.isPlaying && !playing))
			{
				lines.Add(source.clip.name);
				m_times.Add(Time.time);
			}
			endTime = voice.mv_currentVoiceEndTime;
			playing = source.isPlaying;
		}
		return lines;
	}

	// Each cycle holds every line once; the cycles are not all in one order.
	static void AssertShuffledCycles(List<string> lines, int size, int cycles)
	{
		Assert.Equal(size * cycles, lines.Count);
		List<string[]> chunks = Enumerable.Range(0, cycles).Select(c => lines.Skip(c * size).Take(size).ToArray()).ToList();
		// Every chunk must hold the same names as the first, which must contain size distinct
		// names.
		Assert.All(chunks, c => Assert.Equal(chunks[0].OrderBy(n => n), c.OrderBy(n => n)));
		Assert.Equal(size, chunks[0].Distinct().Count());
		// At least two chunks must differ in order, so a fixed order fails even when each cycle is
		// complete.
		Assert.True(chunks.Select(c => string.Join(",", c)).Distinct().Count() > 1);
	}

	static void PlayerAt(Vector3 at) => player.transform.position = at;
	static bool HeadShown => hudManager.m_conversationHeadImage.enabled;
	static TaskStatus PAState => paVoice.m_conversationBT.ExecutionStatus;

	bool CanReceive(string name, bool showOnly, bool joinCult)
	{
		// The out values are name, show-only flag and join-cult flag, checked together as one
		// tuple.
		bool offered = npcVoice.CanReceiveObject(out string n, out bool s, out bool j);
		Assert.Equal((name, showOnly, joinCult), (n, s, j));
		return offered;
	}

	[Fact]
	public void TalkToNpc_FirstMeeting_EndsWhenPlayerWalksAway()
	{
		// The Step lets the scene register the player's position before talking.
		PlayerAt(s_near);
		Step();
		npcVoice.PlayerTalkTo();
		Assert.Equal(new[] { "Alex_Line_1" }, Starts(false, 1, 150));
		// The first meeting sets the chapter title, opens the follow option and shows the NPC's
		// head on the HUD.
		Assert.Equal((FirstTime, true, true, true), (npcVoice.mv_conversationState, moralitySystem.HasDoneChapterTitle(eChapterTitles.BillieMet),
			npcVoice.mv_canBeAskedToFollowPlayer, HeadShown));
		Assert.Contains("Character met: Alex (Alex)", Debug.Logs);
		Assert.Same(npcVoice.m_myHeadSprite, hudManager.m_conversationHeadImage.sprite);
		Assert.Equal("Alex", Assert.Single(hudManager.mv_mapMarkers).m_name);
		Assert.Equal(eSetObjectiveState.Completed, playerInventory.mv_secondaryObjectives[PPObjectives.MeetAlex]);

		// Leaving range ends the conversation within two frames: the head is hidden, the
		// stop-talking script fires once, the NPC is talkable again and its tree is inactive.
		PlayerAt(s_far);
		Run(2);
		Assert.Equal((false, 1, true, Inactive), (HeadShown, scriptOnStopTalking.mv_timesSetOff, npcVoice.CanBeTalkedToRightNow(), npcVoice.m_conversationBT.ExecutionStatus));
		Assert.True(NpcAudio.isPlaying);	// walking away leaves the line playing
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TalkToNpc_NotWhileReactingToChaos_DeathEndsIt_ThenTalkAgain()
	{
		Step();
		PlayerAt(s_near);
		// Talking is refused while the NPC reacts to chaos, so no head appears.
		npcSight.mv_reactingToChaosNow = true;
		npcVoice.PlayerTalkTo();
		Assert.False(HeadShown);
		npcSight.mv_reactingToChaosNow = false;
		npcVoice.PlayerTalkTo();
		Assert.Single(Starts(false, 1, 150));
		// Death ends the conversation within two frames.
		playerHealth.mv_isDead = true;
		Run(2);
		Assert.Equal((false, false, 1), (NpcAudio.isPlaying, HeadShown, scriptOnStopTalking.mv_timesSetOff));	// death also cuts the line

		playerHealth.mv_isDead = false;
		// A later talk uses TalkAgain, and the meeting is logged only once.
		npcVoice.PlayerTalkTo();
		Assert.Equal(TalkAgain, npcVoice.mv_conversationState);
		Assert.Single(Debug.Logs, l => l.StartsWith("Character met"));
	}

	[Fact]
	public void GiveObject_NoteShownThenRockTaken_InOrder()
	{
		// The NPC wants two objects in order: the note, which is only shown, then the rock, which
		// is taken.
		playerInventory.mv_notes.Add(note);
		playerInventory.mv_inventorySlots.Add(new InventoryObjectSlot { m_object = rock });
		Assert.True(CanReceive("Note", true, false));
		Assert.True(npcVoice.ReceiveObject());
		Assert.Contains(note, playerInventory.mv_notes);
		// Nothing more is offered until the first object's state reaches GivenDiscussed.
		Assert.False(CanReceive("", false, false));	// given, not yet discussed
		npcVoice.SetDesiredObjectState(0, GivenDiscussed);
		Assert.True(CanReceive("Rock", false, false));
		Assert.True(npcVoice.ReceiveObject());
		Assert.False(playerInventory.HasObjectAnywhere(rock));
		npcVoice.SetDesiredObjectState(1, GivenDiscussed);
		Assert.False(CanReceive("", false, false));	// nothing more wanted, though the note is still held
		// Index 2 lies past the two desired objects, so exactly one error is logged.
		npcVoice.SetDesiredObjectState(2, Given);
		Assert.Equal("SetDesiredObjectState out of bounds.", Assert.Single(Debug.Errors));
	}

	[Fact]
	public void GiveObject_GunsFirst_AllRemoved_OneAtATime()
	{
		npcVoice.m_desireAllGuns = true;
		npcVoice.mv_conversationState = Spoke;
		playerInventory.mv_notes.Add(note);
		playerInventory.mv_inventorySlots.Add(new InventoryObjectSlot { m_object = new GameObject("Pistol").AddComponent<GunInHand>() });
		// Guns are asked for before the held note.
		Assert.True(CanReceive("GUNS", false, false));
		// Receiving takes every gun, marks guns given and resets the conversation to HasntTalked.
		Assert.True(npcVoice.ReceiveObject());
		Assert.Equal((false, Given, HasntTalked), (playerInventory.HasAnyGun(), npcVoice.mv_gunGiveState, npcVoice.mv_conversationState));
		// Afterwards nothing is offered in this state, though the note is still held.
		Assert.False(CanReceive("", false, false));
	}

	[Fact]
	public void GiveObject_NothingIfNotHeld_NoGunsSkipped_JoinCultEnding()
	{
		Step();
		// Nothing is offered while the player holds none of the wanted objects.
		Assert.False(CanReceive("", false, false));
		npcVoice.m_desireAllGuns = true;
		npcVoice.mv_joinCultState = NotGiven;
		// Wanting guns when the player has none skips that step: gun state jumps to
		// GivenDiscussed, and the join-cult offer comes next with an empty name.
		Assert.True(CanReceive("", false, true));
		Assert.Equal(GivenDiscussed, npcVoice.mv_gunGiveState);
		// Joining sets the ending title, counts one ending and starts the ending titles.
		Assert.True(npcVoice.ReceiveObject());
		Assert.Equal((Given, true, 1), (npcVoice.mv_joinCultState, moralitySystem.HasDoneChapterTitle(eChapterTitles.JoinCultEnding), savedSettings.m_endingsAchievedCount));
		Assert.True(moralitySystem.m_inEndingTitles);
	}

	[Fact]
	public void FollowChatter_ShuffledClipsEachOncePerCycle()
	{
		// A fixed seed makes the shuffle repeatable, and 0.25 s frames make 400 frames equal 100
		// s.
		RandomPP.SetSeed(7);
		frameTime = 0.25f;
		npcVoice.mv_followPlayer = true;
		var lines = Starts(false, 12, 400);
		// Twelve lines: four cycles of the three follow clips, each cycle reshuffled.
		AssertShuffledCycles(lines, 3, 4);
		Assert.All(lines, l => Assert.StartsWith("Alex_Following_", l));
		// Consecutive starts are 4 to 6.3 s apart, measured at quarter-second resolution.
		Assert.All(Enumerable.Range(1, 11), i => Assert.InRange(m_times[i] - m_times[i - 1], 4f, 6.3f));
	}

	[Fact]
	public void FollowChatter_PausedQuiet_StartPauseClips_ApocalypseSet()
	{
		frameTime = 0.25f;
		npcVoice.mv_followPlayer = npcVoice.mv_pauseFollowingPlayer = true;
		// Paused following stays quiet for 40 frames, 10 s.
		Assert.Empty(Starts(false, 1, 40));
		// Pause and start clips play as soon as they are asked for, outside the chatter timing.
		npcVoice.PlayFollowDialog(eFollowDialogType.PauseFollow);
		Assert.Equal("Alex_PauseFollow_1", NpcAudio.clip.name);
		npcVoice.mv_pauseFollowingPlayer = false;
		npcVoice.PlayFollowDialog(eFollowDialogType.StartFollow);
		Assert.Equal("Alex_StartFollow_1", NpcAudio.clip.name);
		// The final apocalypse swaps in the Apocalypse clips, with gaps of 7 to 12.3 s.
		moralitySystem.mv_triggerFinalApocalypse = eLogicState.True;
		Assert.All(Starts(false, 4, 300), l => Assert.StartsWith("Alex_Apocalypse_", l));
		Assert.InRange(m_times[3] - m_times[2], 7f, 12.3f);
	}

	[Fact]
	public void PASpecialLine_QueuedWithTags_PlayedByPA_HistoryRecorded()
	{
		frameTime = 0.1f;
		savedSettings.mv_gamesStarted = 4;
		savedSettings.m_subtitlesOn = true;
		// Steps up to 600 frames, 60 s at 0.1 s, until the PA plays a special clip.
		for (int i = 0; i < 600 && paSource.clip?.name.StartsWith("PA_Special") != true; i++)
			Step();
		// The first special line must come between 15 and 38 s of play.
		Assert.InRange(Time.time, 15f, 38f);
		// With subtitles on, the HUD shows the announcement tag before the clip name.
		Assert.Equal("[Announcement] " + paSource.clip.name, hudManager.m_scriptText.text);
		// Set 0's history records the current games-started count and total gameplay time, and the
		// queued line is cleared.
		Assert.Equal((4, savedSettings.mv_totalGameplayTime), (savedSettings.mv_dialogSetLastPlayed[0], savedSettings.mv_dialogSetLastPlayedTime[0]));
		Assert.Null(paVoice.mv_specialLineOfDialog);
	}

	[Fact]
	public void PASpecialSets_PickedByChanceFromHistory()
	{
		// Builds a one-clip set with a never-played chance and a list of play chances.
		SpecialDialogSet Set(string line, float never, params float[] chances) => new SpecialDialogSet { m_lines = Clips(line), m_neverPlayedChance = never, m_playChance = chances };
		paVoice.specialDialogSets = new[] { Set("NeverPlayed0", 0f), Set("OneGameAgo", 0f, 0f, 1f, 0f), Set("FourGamesAgo", 1f, 1f, 0f),
			Set("TooSoon", 0f, 1f), Set("NeverPlayed1", 1f) };
		savedSettings.mv_gamesStarted = 5;
		savedSettings.mv_totalGameplayTime = 10000f;
		paVoice.m_minDelayBeforeRepeatSpecialDialog = 10f;
		// History for the first four sets: the game each was last played in, then the gameplay
		// time.
		new[] { -1, 3, 0, 4 }.CopyTo(savedSettings.mv_dialogSetLastPlayed, 0);
		new[] { -1f, 0f, 0f, 9900f }.CopyTo(savedSettings.mv_dialogSetLastPlayedTime, 0);
		List<string> queued = new List<string>();
		// Each trigger queues one set through the cheat flag; the two allowed sets come out in set
		// order.
		for (int i = 0; i < 2; i++)
		{
			debugCheats.m_doSpecialDialogNow = true;
			Step();
			queued.Add(paVoice.mv_specialLineOfDialog.name);
		}
		Assert.Equal(new[] { "OneGameAgo", "NeverPlayed1" }, queued);
		debugCheats.m_doSpecialDialogNow = true;
		Step();
		// The flag staying true shows that the trigger found nothing to queue.
		Assert.True(debugCheats.m_doSpecialDialogNow);	// no set left this game
		Assert.Empty(Debug.Errors);
	}

	[Theory]
	[InlineData(0, 3500f, 1f)]
	[InlineData(1, 0f, 1.5f)]
	[InlineData(0, 3700f, 1.5f)]
	public void PASpecialLines_LongerGapsAfterAnEndingOrAnHour(int endings, float playedSeconds, float modifier)
	{
		Step();
		savedSettings.m_endingsAchievedCount = endings;
		savedSettings.mv_totalGameplayTime = playedSeconds;
		// No endings and 3500 s keep the factor at 1; one ending or 3700 s raises it to 1.5.
		Assert.Equal(modifier, paVoice.GetDialogDelayModifier());
	}

	[Fact]
	public void PAVoiceOff_ObjectNearbyCutsLineWithStatic_ReturnsAfterDelay()
	{
		frameTime = 0.1f;
		npcSight.m_turnOffPAWhenNear = true;
		// A PA line must start within 6 s before the player approaches the NPC.
		Assert.Single(Starts(true, 1, 60));
		PlayerAt(npc.transform.position);
		Step();
		// One frame later static replaces the line and the PA tree stops.
		Assert.Equal(("PA_Static", false, Inactive), (paSource.clip.name, paVoice.LinePlaying(), PAState));
		PlayerAt(s_far);
		// The off timer still runs 2.5 s after leaving, and the PA returns within another second.
		Run(25);
		Assert.Equal((true, Inactive), (paVoice.PAVoiceOffTimerActive(), PAState));
		Run(10);
		Assert.Equal(Running, PAState);
	}

	[Fact]
	public void PAVoiceOff_NoStaticWithoutLine_HeldByApocalypseLogicCheat()
	{
		frameTime = 0.1f;
		npcSight.m_turnOffPAWhenNear = true;
		PlayerAt(npc.transform.position);
		Step();
		// With no line playing, no static is played and the clip stays empty.
		Assert.Null(paSource.clip);
		PlayerAt(s_far);
		// The apocalypse flag keeps the PA off for 4 s after the player leaves.
		moralitySystem.mv_triggerFinalApocalypse = eLogicState.True;
		Run(40);
		Assert.Equal(Inactive, PAState);
		moralitySystem.mv_triggerFinalApocalypse = eLogicState.False;
		// A game-logic disable also holds it off.
		paVoice.GameLogicDisablePAVoice();
		Run(2);
		Assert.Equal(Inactive, PAState);
		// Enabling does nothing while the PA cheat is off; with the cheat on, enabling restarts
		// the tree at once.
		debugCheats.m_PAVoiceOn = false;
		paVoice.GameLogicEnablePAVoice();
		Assert.Equal(Inactive, PAState);
		debugCheats.m_PAVoiceOn = true;
		paVoice.GameLogicEnablePAVoice();
		Assert.Equal(Running, PAState);
	}

	[Fact]
	public void PAVoiceOff_CarriedBlockingBodyKeepsItOff()
	{
		frameTime = 0.1f;
		npcSight.m_turnOffPAWhenNear = true;
		PlayerAt(npc.transform.position);
		Step();
		// Carrying the NPC's body keeps the PA off for 4 s, even far away.
		playerMovement.PickupBody(npcCore);
		PlayerAt(s_far);
		Run(40);
		Assert.Equal((true, Inactive), (paVoice.PAVoiceOffTimerActive(), PAState));
		// After the body is dropped, the same 2.5 to 3.5 s delay applies before restarting.
		playerMovement.RemoveCarriedBody();
		Run(25);
		Assert.Equal(Inactive, PAState);
		Run(10);
		Assert.Equal(Running, PAState);
	}

	[Fact]
	public void PlayVoiceLines_NpcSaysCoreLinesInOrderWithDelays_AndWraps()
	{
		Step();
		frameTime = 0.05f;
		npcVoice.TriggerDialog();
		// Core lines play in order and wrap to the first, 3 to 4.1 s apart at 0.05 s frames.
		Assert.Equal(new[] { "Alex_Line_1", "Alex_Line_2", "Alex_Line_3", "Alex_Line_1" }, Starts(false, 4, 400));
		Assert.All(Enumerable.Range(1, 3), i => Assert.InRange(m_times[i] - m_times[i - 1], 3f, 4.1f));
	}

	[Theory]
	[InlineData(Light, Light, "C L IL RL")]
	[InlineData(Dark, Dark, "C D ID RD")]
	[InlineData(Dark, Light, "C M IDRL ID RL")]
	[InlineData(Light, Dark, "C M ILRD IL RD")]
	public void PlayVoiceLines_ListFromCoreAndMoralitySets(ePreacherMorality isaac, ePreacherMorality rebecca, string expected)
	{
		moralitySystem.mv_moralityIsaac = isaac;
		moralitySystem.mv_moralityRebecca = rebecca;
		BTPAVBasicPlayer voice = Voice(false, "C");
		// Each entry names a field and a one-letter clip; for example, lightMorality fills
		// m_lightMoralityDialog with clip L.
		foreach (string[] set in new[] { "lightMorality L", "darkMorality D", "mixedMorality M", "isaacDarkRebeccaLight IDRL", "isaacLightRebeccaDark ILRD",
			"isaacLightMorality IL", "isaacDarkMorality ID", "rebeccaLightMorality RL", "rebeccaDarkMorality RD" }.Select(x => x.Split(' ')))
			typeof(BTPAVBasicPlayer).GetField("m_" + set[0] + "Dialog").SetValue(voice, Clips(set[1]));
		// Ending once all lines have played caps the list, so asking for 10 starts returns only
		// the lines built.
		voice.m_endWhenAllDialogPlayed = true;
		Tree(npc, voice);
		// Core plays first, then one general set; mixed morality adds the matching pair set before
		// each preacher's own set.
		Assert.Equal(expected, string.Join(" ", Starts(false, 10, 100)));
	}

	[Fact]
	public void PlayVoiceLines_ShuffledAgainEachCycle()
	{
		RandomPP.SetSeed(3);
		BTPAVBasicPlayer voice = Voice(false, "A", "B", "C", "D");
		voice.m_playDialogInOrder = false;
		Tree(npc, voice);
		AssertShuffledCycles(Starts(false, 12, 300), 4, 3);
	}

	[Theory]
	[InlineData("all", "A B", true)]
	[InlineData("conv", "A B", true)]
	[InlineData("one", "A", true)]
	[InlineData("lifetime", "", false)]
	public void PlayVoiceLines_EndWhenAllPlayed_OneLineOnly_Lifetime(string mode, string expected, bool spoke)
	{
		BTPAVBasicPlayer voice = Voice(false, "A", "B");
		voice.m_concludingDialog = Clips("End");
		voice.m_triggerScriptOnEnd = true;
		voice.m_endWhenAllDialogPlayed = mode == "all";
		voice.m_changeConvStateWhenAllDialogPlayed = mode == "conv";
		voice.m_playOneLineOnly = mode == "one";
		if (mode == "lifetime")
		{
			// A 0.5 s lifetime with 1 s gaps ends the task before any line.
			voice.m_playerLifetime = 0.5f;
			voice.m_delayBtwnCoreDlgMin = voice.m_delayBtwnCoreDlgMax = 1f;
		}
		var tree = Tree(npc, voice);
		Assert.Equal(expected, string.Join(" ", Starts(false, 5, 100)));	// no concluding line
		// Each mode ends with Success and fires the end script once; only lifetime leaves the
		// state short of Spoke.
		Assert.Equal((Success, spoke, 1), (tree.ExecutionStatus, npcVoice.mv_conversationState == Spoke, scriptDialogTriggered.mv_timesSetOff));
	}

	[Fact]
	public void PlayVoiceLines_SkipPress_ConcludingLineWhenStopped()
	{
		BTPAVBasicPlayer voice = Voice(false, "A", "B");
		// With 10 s gaps and no initial delay, A starts at once and B does not start within 100
		// frames.
		voice.m_delayBtwnCoreDlgMin = voice.m_delayBtwnCoreDlgMax = 10f;
		voice.m_delayBeforeFirstDialog = false;
		voice.m_concludingDialog = Clips("End");
		var tree = Tree(npc, voice);
		Assert.Equal(new[] { "A" }, Starts(false, 2, 100));
		// Holding return skips the gap, so B starts on the next frame.
		Input.SetKey("return", true);
		Assert.Equal(new[] { "B" }, Starts(false, 1, 1));
		// Stopping the tree plays the concluding line immediately.
		tree.DisableBehavior(true);
		Assert.Equal("End", NpcAudio.clip.name);
	}

	[Fact]
	public void PlayVoiceLines_PA_AvoidsRecent_NoSkip_PausedInConversation()
	{
		frameTime = 0.1f;
		paVoice.m_doSpecialDialog = false;
		// Shared PA lines play in order, skipping any on the alarm system's recent list.
		paPlayer.m_useGlobalDialogLines = paPlayer.m_avoidRepeatingLines = paPlayer.m_playDialogInOrder = true;
		alarmSystem.mv_lineRecentlyPlayedList.AddRange(new[] { "PA_Line_1", "PA_Line_3" });
		Assert.Equal(new[] { "PA_Line_2" }, Starts(true, 1, 60));
		Assert.Contains("PA_Line_2", alarmSystem.mv_lineRecentlyPlayedList);
		// Return does not skip the PA's gap.
		Input.SetKey("return", true);
		Assert.Empty(Starts(true, 1, 20));
		Input.SetKey("return", false);
		PlayerAt(s_near);
		// A conversation with the NPC pauses the PA.
		npcVoice.PlayerTalkTo();
		Assert.Empty(Starts(true, 1, 100));
		PlayerAt(s_far);
		// Back out of range, the next line that isn't recent plays.
		Assert.Equal(new[] { "PA_Line_4" }, Starts(true, 1, 60));
		// every line is recent now: the PA waits rather than reading past the end of its list
		Assert.Empty(Starts(true, 1, 100));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void PlayVoiceLines_SpecialMusicLineWaitsForMusic_ThenFirst()
	{
		frameTime = 0.1f;
		// Marking set 0 as music makes its queued line wait for the music track.
		paVoice.specialDialogSets[0].m_isMusic = true;
		debugCheats.m_doSpecialDialogNow = true;
		var lines = Starts(true, 6, 400);
		int special = lines.FindIndex(l => l.StartsWith("PA_Special"));
		// Other lines play first, the last of them starting before the music ends.
		Assert.True(special > 0);
		Assert.True(m_times[special - 1] < 20.15f);	// the music track stops at 20.1 s
		Assert.InRange(m_times[special], 20f, 27.5f);
		Assert.Null(paVoice.mv_specialLineOfDialog);
	}

	[Fact]
	public void DisplayText_ShowsTenSeconds_EndsWithSpokeAndClears()
	{
		frameTime = 0.1f;
		// The default display lasts 10 s: still running at 9.5 s, and by 10.5 s done with Spoke
		// set and the text cleared.
		var tree = Tree(npc, new BTPAVDisplayText { m_textToDisplay = "Hello" });
		Run(95);
		Assert.Equal(("Hello", Running), (hudManager.m_scriptText.text, tree.ExecutionStatus));
		Run(10);
		Assert.Equal((Success, Spoke, ""), (tree.ExecutionStatus, npcVoice.mv_conversationState, hudManager.m_scriptText.text));
	}

	[Fact]
	public void DisplayText_OwnDuration_OrUntilStopped()
	{
		frameTime = 0.1f;
		// With its own 3 s duration, the task is running at 2.5 s and done by 3.5 s.
		var timed = Tree(npc, new BTPAVDisplayText { m_textToDisplay = "A", m_doDefaultDuration = false, m_behaviorDurationTime = 3f });
		Run(25);
		Assert.Equal(Running, timed.ExecutionStatus);
		Run(10);
		Assert.Equal(Success, timed.ExecutionStatus);
		// Reset so that the Spoke checked below comes from the untimed task.
		npcVoice.mv_conversationState = HasntTalked;
		// With no duration the task runs until stopped; disabling the tree ends it.
		var untimed = Tree(npc, new BTPAVDisplayText { m_textToDisplay = "B", m_doDefaultDuration = false });
		Run(200);
		Assert.Equal(Running, untimed.ExecutionStatus);
		untimed.DisableBehavior(true);
		Assert.Equal(Spoke, npcVoice.mv_conversationState);
	}

	[Fact]
	public void ChangeAIState_AppliesEachSetting()
	{
		// One task sets every field, and a single Step applies them all.
		var tree = Tree(npc, new BTVChangeAIState { m_makeHostile = true, m_enableFollowOption = true,
			m_setConversationState = ConversationChoice, mv_setCanReceiveObjects = eLogicState.False,
			m_setReceiveObject0State = GivenDiscussed, m_setReceiveObject1State = Given,
			m_setGunGiveState = Given, m_setJoinCultState = NotGiven, m_giveIsaacRebeccaMap = eLogicState.True });
		Step();
		Assert.Equal(Success, tree.ExecutionStatus);
		// ConversationChoice also puts the player into conversation input.
		Assert.Equal((true, true, ConversationChoice, true, false), (npcSight.mv_hostile, npcVoice.mv_canBeAskedToFollowPlayer,
			npcVoice.mv_conversationState, playerCore.CurrentlyDoingConversationInput(), npcVoice.mv_canReceiveObjectsNow));
		Assert.Equal(new[] { GivenDiscussed, Given }, npcVoice.mv_desiredObjectState);
		Assert.Equal((Given, NotGiven, true), (npcVoice.mv_gunGiveState, npcVoice.mv_joinCultState, playerInventory.mv_hasIsaacRebeccaMap));
	}

	[Fact]
	public void ChangeAIState_NotSetLeavesAlone_NoMapOnFalse()
	{
		npcVoice.mv_conversationState = Spoke;
		// Only the map field is set, and False gives no map.
		var tree = Tree(npc, new BTVChangeAIState { m_giveIsaacRebeccaMap = eLogicState.False });
		Step();
		Assert.Equal(Success, tree.ExecutionStatus);
		Assert.Equal((false, false, Spoke, true), (npcSight.mv_hostile, npcVoice.mv_canBeAskedToFollowPlayer, npcVoice.mv_conversationState, npcVoice.mv_canReceiveObjectsNow));
		Assert.Equal(new[] { NotGiven, NotGiven }, npcVoice.mv_desiredObjectState);
		Assert.Equal((NotGiven, unset, false), (npcVoice.mv_gunGiveState, npcVoice.mv_joinCultState, playerInventory.mv_hasIsaacRebeccaMap));
		Assert.Empty(Debug.Errors);
	}

	[Theory]
	[InlineData(false, true, false, Success)]
	[InlineData(false, false, true, Failure)]
	[InlineData(true, true, false, Failure)]
	[InlineData(true, true, true, Success)]
	public void IsAlarmOn_BothVariants(bool deadBodyVariant, bool alarmOn, bool bodyFound, TaskStatus expected)
	{
		// The plain variant follows the alarm flag; the dead-body variant needs both the alarm and
		// a found body.
		alarmSystem.mv_alarmOn = alarmOn;
		alarmSystem.mv_deadBodyFound = bodyFound;
		var tree = Tree(centralSystems, new PAVIsAlarmOn { m_isDeadBodyAlarm = deadBodyVariant });
		Step();
		Assert.Equal(expected, tree.ExecutionStatus);
	}

	[Fact]
	public void GizmoArrows_SelectedNpcPointsToItsTwoScripts()
	{
		Vector3 from = npc.transform.position;
		Vector3[] targets = { scriptOnStopTalking.transform.position, scriptDialogTriggered.transform.position };
		// Selecting the NPC draws one arrow per script: a shaft from the NPC, then two head lines
		// from the target, each ending nearer the NPC than the target.
		EngineHost.DrawGizmosSelected(npc);
		Assert.Equal(6, Gizmos.Lines.Count);
		for (int a = 0; a < 2; a++)
		{
			Assert.Equal((from, targets[a]), (Gizmos.Lines[3 * a].from, Gizmos.Lines[3 * a].to));
			Assert.All(Gizmos.Lines.GetRange(3 * a + 1, 2), h => Assert.True(h.from == targets[a] && (h.to - from).magnitude < (targets[a] - from).magnitude));
		}
		// Drawing for the central systems object leaves the line count at six.
		EngineHost.DrawGizmosSelected(centralSystems);
		Assert.Equal(6, Gizmos.Lines.Count);
	}
}

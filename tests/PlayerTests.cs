using UnityEngine;
using UnityEngine.UI;
using Tobii.Gaming;
using Xunit;
using static ExampleScene;
using static UnityEngine.EngineHost;
using Block = eTutorialTextBlocks;

public class PlayerTests : SceneTest
{
	static Transform Player => player.transform;
	static float Speed => playerAnimator.GetFloat("Speed");
	static bool Done(Block block) => savedSettings.m_tutorialCompleted[(int)block];
	static readonly Vector3 s_mouseRight = new Vector3(1440f, 540f, 0f);	// 4.44 right of the player on the ground

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);

	// A held key turns the player toward it and runs it there.
	[Fact]
	public void Move_KeysMoveAndTurnPlayer()
	{
		Input.SetKey("d", true);
		Run(50);
		Assert.True(Player.forward.x > 0.99f);
		Assert.True(Player.position.x > 3f);
		Assert.Equal(5.5f, Speed);
	}

	// Two keys ease into a diagonal, opposite keys cancel; the stick (outside its dead zone) overrides keys.
	[Fact]
	public void Move_KeysEaseAndCancelStickOverrides()
	{
		Input.SetKey("w", true);
		Input.SetKey("d", true);
		Step();
		Assert.Equal(1.1f, Speed, 3);
		Run(10);
		Assert.Equal(5.5f, Speed, 3);
		Input.SetKey("a", true);
		Input.SetKey("s", true);
		Step();
		Assert.False(playerMovement.m_movedLastTick);

		Input.SetKey("w", false);
		Input.SetKey("s", false);
		Input.SetKey("d", false);
		Input.SetAxis("LeftStickY", 1f);
		Run(30);
		Assert.True(Player.forward.z > 0.99f);
		Input.SetAxis("LeftStickY", 0.03f);
		Run(30);
		Assert.True(Player.forward.x < -0.99f);
	}

	// Tank mode faces the mouse; up runs along the facing, down backs off, left/right do nothing.
	[Fact]
	public void Move_TankModeFacesMouseAndMovesAlongFacing()
	{
		savedSettings.m_orientToMouseMovementTankOn = true;
		Input.mousePosition = s_mouseRight;
		Input.SetKey("d", true);
		Run(30);
		Assert.True(Player.forward.x > 0.99f);
		Near(Vector3.zero, Player.position);

		Input.SetKey("d", false);
		Input.SetKey("w", true);
		Run(25);
		float x = Player.position.x;
		Assert.True(x > 1f);

		Input.SetKey("w", false);
		Input.SetKey("s", true);
		Run(50);
		Assert.Equal(x - 1.5f, Player.position.x, 0.05f);
		Assert.True(Player.forward.x > 0.99f);
		Assert.False(playerAnimator.applyRootMotion);
	}

	// Mouse mode runs toward the mouse while its button is held.
	[Fact]
	public void Move_MouseModeRunsTowardMouse()
	{
		savedSettings.m_orientToMouseMovementOn = true;
		Input.mousePosition = s_mouseRight;
		Input.SetKey("mouse 0", true);
		Run(40);
		Assert.True(Player.forward.x > 0.99f);
		Assert.True(Player.position.x > 1f);
	}

	// Vision mode slows, shows sight cones, tells the tutorial; off while trunk text shows.
	[Fact]
	public void Move_VisionModeSlowsAndShowsSightCones()
	{
		Input.SetKey("d", true);
		Run(15);
		Input.SetKey("space", true);
		Run(10);
		Assert.True(playerMovement.mv_showSightCones);
		Assert.True(playerMovement.IsSneaking());
		Assert.Equal(0.35f, Speed, 3);
		Assert.False(Done(Block.SightCones));
		Run(50);
		Assert.True(Done(Block.SightCones));

		hudManager.m_trunkText.enabled = true;
		Step();
		Assert.False(playerMovement.mv_showSightCones);
		Assert.Equal(5.5f, Speed);
	}

	// Mouse aim sets the aim point, turns the player, tells the tutorial; keys then slide at 1 unit/s.
	[Fact]
	public void Move_MouseAimSetsAimPointAndTurnsPlayer()
	{
		Input.mousePosition = s_mouseRight;
		Input.SetKey("mouse 1", true);
		Run(30);
		Near(new Vector3(4.444f, 1.5f, 0f), gameInput.m_analogAimPos);
		Assert.True(Player.forward.x > 0.99f);
		Assert.True(gameInput.InAnyAimMode());
		Assert.False(Done(Block.Aim));
		Run(30);
		Assert.True(Done(Block.Aim));

		Input.SetKey("s", true);
		Run(50);
		Assert.Equal(-1f, Player.position.z, 0.05f);
		Assert.True(Player.forward.x > 0.99f);

		Input.SetKey("mouse 1", false);
		Step();
		Assert.False(gameInput.InAnyAimMode());
	}

	// Controller aim moves the aim point to the stick's spot at 16 units/s.
	[Fact]
	public void Move_ControllerAimEasesAimPointToStick()
	{
		Input.SetAxis("LeftTrigger", 1f);
		Input.SetAxis("RightStickX", 1f);
		Step();
		Assert.True(gameInput.m_aimingController);
		Assert.Equal(0.32f, (gameInput.m_analogAimPos - new Vector3(0f, 1.5f, 1f)).magnitude, 2);
		Run(40);
		Near(new Vector3(8f, 1.5f, 0f), gameInput.m_analogAimPos);
		Assert.True(Player.forward.x > 0.9f);
	}

	// Sprint uses the run speed, tells the tutorial after 2 s unbroken; none while carrying.
	[Fact]
	public void Move_SprintUsesRunSpeedExceptWhileCarrying()
	{
		playerMovement.m_runSpeed = 8f;
		Step();
		playerMovement.PickupBody(npcCore);
		Input.SetKey("d", true);
		Input.SetKey("left shift", true);
		Run(150);
		Assert.Equal(5.5f, Speed);
		Assert.False(Done(Block.Sprint));

		playerMovement.RemoveCarriedBody();
		Run(50);
		Assert.Equal(8f, Speed);
		Input.SetKey("left shift", false);
		Step();
		Assert.Equal(5.5f, Speed);
		Input.SetKey("left shift", true);
		Run(60);
		Assert.False(Done(Block.Sprint));
		Run(60);
		Assert.True(Done(Block.Sprint));
	}

	// A busy player ignores keys, slides to its spot for a while, raises its animation after the delay.
	[Fact]
	public void Move_BusyPlayerSlidesAndRunsAnimation()
	{
		PlayerCore c = playerCore;
		HashIDs hash = centralSystems.GetComponent<HashIDs>();
		Run(5);
		c.mv_busyStartTime = Time.time;
		c.mv_busyDoTargetPositionFixed = true;
		c.mv_busyTargetPositionToStand = new Vector3(1f, 0f, 0f);
		c.mv_busyAnimDelay = 0.1f;
		c.mv_busyPlayerAnimationBool = hash.useObjectBool;
		Input.SetKey("w", true);
		Run(3);
		Assert.False(playerAnimator.GetBool(hash.useObjectBool));
		Run(20);
		Assert.True(playerAnimator.GetBool(hash.useObjectBool));
		Assert.InRange(Player.position.x, 0.9f, 1f);
		Assert.Equal(0f, Player.position.z);

		c.mv_busyTargetPositionToStand = new Vector3(5f, 0f, 0f);
		playerAnimator.SetCurrentState(0, hash.useObjectState);
		Step();
		Assert.Equal(-1, c.mv_busyPlayerAnimationBool);
		Assert.True(Player.position.x < 1f);
		playerAnimator.SetCurrentState(0, 0);
		Step();
		Assert.False(c.PlayerIsBusy());
		Run(10);
		Assert.True(Player.position.z > 0.5f);
	}

	// Hiding and unhiding complete; a hidden player doesn't move.
	[Fact]
	public void Move_HidingCompletes()
	{
		playerCore.mv_hideObject = new GameObject("Closet");
		playerCore.mv_hidingState = eHidingState.StartHide;
		Input.SetKey("w", true);
		Run(20);
		Assert.Equal(eHidingState.Hidden, playerCore.mv_hidingState);
		Near(Vector3.zero, Player.position);
		playerCore.mv_hidingState = eHidingState.StartUnhide;
		Step();
		Assert.Equal(eHidingState.NotHiding, playerCore.mv_hidingState);
		Assert.Null(playerCore.mv_hideObject);
	}

	// The prop shows at the joint in the NPC's colours with a sound; a stashed body reuses it.
	[Fact]
	public void CarryBody_PickupShowsColouredPropWithSound()
	{
		Step();
		playerMovement.PickupBody(npcCore);
		Assert.True(playerMovement.CarryingThisNPC(npc));
		Assert.True(npcCore.IsUnconsciousOrDead());
		Assert.True(player.GetComponent<AudioSource>().isPlaying);
		Transform joint = playerAnimator.GetBoneTransform(HumanBodyBones.Hips);
		CarriedBody prop = joint.GetComponentInChildren<CarriedBody>();
		Near(new Vector3(0.2f, 0f, 0.4f), prop.transform.position);
		Assert.Equal(Color.yellow, prop.m_shirtRenderer.material.color);
		Assert.Equal(Color.red, prop.m_hatRenderer.material.color);
		Assert.Equal(npcColor.m_skinColorStored, prop.m_skinRenderer.material.color);

		Assert.Same(npcCore, playerMovement.RemoveCarriedBody());
		Assert.False(prop.gameObject.activeSelf);
		playerMovement.RetrieveStashedBody(npcCore);
		Assert.True(prop.gameObject.activeSelf);
		Assert.Single(joint.gameObject.GetComponentsInChildren<CarriedBody>());
	}

	// A dropped body lands at the player, down for the subdue multiplier; a dead one makes a sound.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CarryBody_DropPlacesBody(bool dead)
	{
		Step();
		playerMovement.PickupBody(npcCore);
		Run(60);
		rock.m_subdueMultiplier = 2f;
		playerInventory.mv_inventorySlots.Add(new InventoryObjectSlot { m_object = rock });
		Player.position = new Vector3(6f, 0f, 2f);
		npcCore.mv_isDead = dead;
		float wakeTime = Time.time + 60f;
		playerMovement.DropBody();
		Step();
		Assert.False(playerMovement.CarryingBody());
		Near(new Vector3(6f, 0f, 2f), npcCore.transform.position);
		Assert.Equal(dead ? -1f : wakeTime, npcCore.mv_unconsciousUntil, 3);
		Assert.Equal(dead, player.GetComponent<AudioSource>().isPlaying);
	}

	// Removing a PA-blocking body restarts the PA-off timer; another body doesn't.
	[Fact]
	public void CarryBody_PABlockingBodyRestartsPATimerWhenRemoved()
	{
		npc.transform.position = new Vector3(40f, 0f, 40f);
		Step();
		playerMovement.PickupBody(npcCore);
		playerMovement.RemoveCarriedBody();
		Assert.False(paVoice.PAVoiceOffTimerActive());

		npcSight.m_turnOffPAWhenNear = true;
		playerMovement.PickupBody(npcCore);
		Assert.True(playerMovement.CarryingBodyBlocksPA());
		Run(100);
		playerMovement.RemoveCarriedBody();
		Assert.False(playerMovement.CarryingBodyBlocksPA());
		Run(140);
		Assert.True(paVoice.PAVoiceOffTimerActive());
		Run(20);
		Assert.False(paVoice.PAVoiceOffTimerActive());
	}

	// A carried or stashed body's own sight is off at its pickup spot; dropped, it cuts the PA where it lies.
	[Fact]
	public void CarryBody_OutOfTheWorldUntilDropped()
	{
		npcSight.m_turnOffPAWhenNear = true;
		Player.position = npc.transform.position;
		Step();
		playerMovement.PickupBody(npcCore);
		playerMovement.RemoveCarriedBody();
		Run(200);
		Assert.False(paVoice.PAVoiceOffTimerActive());
		playerMovement.RetrieveStashedBody(npcCore);
		Player.position = new Vector3(30f, 0f, 30f);
		playerMovement.DropBody();
		Run(200);
		Assert.True(paVoice.PAVoiceOffTimerActive());
	}

	// An NPC without colours is carried with an error.
	[Fact]
	public void CarryBody_NPCWithoutColoursLogsError()
	{
		GameObject stranger = new GameObject("Stranger");
		stranger.AddComponent<AudioSource>();
		BTEnemyCore core = stranger.AddComponent<BTEnemyCore>();
		stranger.AddComponent<BTEnemySight>();
		Step();
		playerMovement.PickupBody(core);
		Assert.True(playerMovement.CarryingThisNPC(stranger));
		Assert.Equal(new[] { "No EnemyColor object on the NPC you are carrying!  carried body will look wrong" }, Debug.Errors);
	}

	// Aiming a pistol or dart gun reaches the right hand to the aim; a rifle looks at it.
	[Theory]
	[InlineData(eGunAmmoTypes.PistolBullets)]
	[InlineData(eGunAmmoTypes.SilencedDarts)]
	[InlineData(eGunAmmoTypes.RifleBullets)]
	public void AimIK_HandgunReachesRifleLooks(eGunAmmoTypes ammoType)
	{
		GunInHand gun = new GameObject("Gun").AddComponent<GunInHand>();
		gun.m_ammoType = ammoType;
		gun.transform.position = new Vector3(0.3f, 1.2f, 0f);
		playerInventory.mv_myGun = gun;
		Animator a = playerAnimator;
		a.SetFloat("AimWeight", 0.8f);
		Input.mousePosition = s_mouseRight;
		Run(5);
		Assert.Equal(0f, a.GetIKPositionWeight(AvatarIKGoal.RightHand) + a.GetLookAtWeight());

		Input.SetKey("mouse 1", true);
		Run(30);
		bool handgun = (ammoType != eGunAmmoTypes.RifleBullets);
		Assert.Equal(handgun ? 0.8f : 0f, a.GetIKPositionWeight(AvatarIKGoal.RightHand));
		Assert.Equal(handgun ? 0f : 1f, a.GetLookAtWeight());
		Near(handgun ? new Vector3(1f, 1.5f, 0f) : new Vector3(3.3f, 0.7f, 0f), handgun ? a.GetIKPosition(AvatarIKGoal.RightHand) : a.GetLookAtPosition());
	}

	static void TrackGaze()
	{
		savedSettings.m_tobiiOn = true;
		TobiiAPI.AttachTracker();
		TobiiAPI.SetGaze(new Vector2(960f, 540f));
	}

	// With the setting, a tracker and a recent gaze, each feature follows its setting.
	[Fact]
	public void Tobii_FeaturesOnWithSettingTrackerAndGaze()
	{
		TobiiManager tobii = tobiiManager;
		Step();
		TrackGaze();
		Assert.True(tobii.DoTobiiAiming() && tobii.DoTobiiUsableObjectsGlow() && tobii.DoTobiiLookAround());
		Assert.True(tobii.DoTobiiSightCones() && tobii.DoTobiiCeilings() && tobii.DoTobiiCleanUI());
		SavedSettings set = savedSettings;
		set.m_tobiiAiming = set.m_tobiiUseableGlow = set.m_tobiiLookAround = set.m_tobiiSightCones = set.m_tobiiCeilings = set.m_tobiiCleanUI = false;
		Assert.False(tobii.DoTobiiAiming() || tobii.DoTobiiUsableObjectsGlow() || tobii.DoTobiiLookAround());
		Assert.False(tobii.DoTobiiSightCones() || tobii.DoTobiiCeilings() || tobii.DoTobiiCleanUI());
	}

	// The setting, the build switch, a tracker and a recent gaze are each needed.
	[Theory]
	[InlineData("setting")]
	[InlineData("build")]
	[InlineData("tracker")]
	[InlineData("stale")]
	public void Tobii_EachConditionIsNeeded(string missing)
	{
		TobiiManager tobii = tobiiManager;
		TrackGaze();
		savedSettings.m_tobiiOn = (missing != "setting");
		debugCheats.m_disableTobii = (missing == "build");
		if (missing == "tracker")
		{
			TobiiAPI.DetachTracker();
		}
		Run((missing == "stale") ? 30 : 20);
		Assert.False(tobii.IsEnabled() || tobii.DoTobiiLookAround() || tobii.DoTobiiAiming());
	}

	// Gaze aim needs the camera stick at rest; GazePointClose, a visible object within the radius.
	[Fact]
	public void Tobii_AimingNeedsStickAtRestAndGazeCloseNeedsRadius()
	{
		TobiiManager tobii = tobiiManager;
		foreach (string axis in new[] { "RightStickX", "RightStickY" })
		{
			Input.SetAxis(axis, 0.5f);
			Step();
			TrackGaze();
			Assert.False(tobii.DoTobiiAiming());
			Assert.True(tobii.DoTobiiLookAround());
			Input.SetAxis(axis, 0f);
		}
		Step();
		Assert.True(tobii.DoTobiiAiming());

		Renderer target = new GameObject("Target").AddComponent<Renderer>();
		Assert.True(tobii.GazePointClose(new Vector3(2f, 0f, 0f), target));
		Assert.False(tobii.GazePointClose(new Vector3(3f, 0f, 0f), target));
		target.isVisible = false;
		Assert.False(tobii.GazePointClose(Vector3.zero, target));
	}

	// Gaze aiming shoots from the shoulder toward the point under the gaze.
	[Fact]
	public void Tobii_ShotGoesTowardGazePoint()
	{
		Step();
		TrackGaze();
		TobiiAPI.SetGaze(s_mouseRight);
		Assert.Null(playerCore.ShotImpactObject(out Vector3 shotPosition, 8f));
		Near(new Vector3(8f, 1.5f, 0f), shotPosition);
	}

	// A block shows once for its duration and is saved; progress is recorded.
	[Fact]
	public void Tutorial_BlockShowsOnceAndIsSaved()
	{
		Step();
		Text script = hudManager.m_scriptText;
		tutorialManager.ShowTutorialTextBlock(Block.Sprint, 2f);
		Assert.StartsWith("Sprint:", script.text);
		Run(90);
		Assert.NotEqual("", script.text);
		Run(20);
		Assert.Equal("", script.text);
		tutorialManager.ShowTutorialTextBlock(Block.Sprint);
		Assert.Equal("", script.text);

		tutorialManager.PlayerHasLookedAtMap();
		tutorialManager.PlayerHasThrownARock();
		Assert.True(Done(Block.LookAtMap) && Done(Block.ThrowRock));

		EngineHost.Reset();
		ExampleScene.Load();
		Assert.True(savedSettings.mv_tutorialBlockCompleted[(int)Block.Sprint]);
		Assert.False(savedSettings.mv_tutorialBlockCompleted[(int)Block.Aim]);
	}

	// Tutorial text off (setting or cheat) shows and records nothing.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Tutorial_OffShowsNothing(bool byCheat)
	{
		Step();
		savedSettings.m_tutorialTextOn = byCheat;
		debugCheats.m_dontDoTutorialText = byCheat;
		tutorialManager.ShowTutorialTextBlock(Block.Aim);
		Assert.Equal("", hudManager.m_scriptText.text);
		Assert.False(savedSettings.mv_tutorialBlockCompleted[(int)Block.Aim]);
	}

	// Eye-tracker blocks show only with the tracker on and their tutorial setting.
	[Fact]
	public void Tutorial_EyeTrackerBlocksNeedTracker()
	{
		Text script = hudManager.m_scriptText;
		Step();
		tutorialManager.ShowTobiiTutorialTextBlock(eTobiiTutorialTextBlocks.Highlight);
		Assert.Equal("", script.text);
		TrackGaze();
		tutorialManager.ShowTobiiTutorialTextBlock(eTobiiTutorialTextBlocks.Highlight);
		Assert.StartsWith("Tobii Feature - Highlight at Gaze", script.text);
		script.text = "";
		savedSettings.m_tobiiTutorialOn = false;
		tutorialManager.ShowTobiiTutorialTextBlock(eTobiiTutorialTextBlocks.Aim);
		Assert.Equal("", script.text);
	}

	// The ViewMode prompt needs sight cones; without them the sight-cone tutorial counts as done.
	[Theory]
	[InlineData(eDifficultyLevels.Easy)]
	[InlineData(eDifficultyLevels.Hard)]
	public void Tutorial_SightConesFollowDifficulty(eDifficultyLevels level)
	{
		Image prompt = hudManager.m_helpTextPromptImage;
		Step();
		centralSystems.GetComponent<DifficultyLevelManager>().mv_currentDifficultyLevel = level;
		tutorialManager.SetupTutorialTextRemindersForDifficulty();
		tutorialManager.LevelScriptDisplayHelpTextPrompt(eHelpTextPrompt.ViewMode);
		bool cones = (level == eDifficultyLevels.Easy);
		Assert.Equal(cones, prompt.enabled);
		Assert.Equal(!cones, Done(Block.SightCones));
	}
}

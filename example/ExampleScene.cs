/*
 * Builds the whole sample game in code and hands it to the engine. Load makes each root through
 * Root, which tags it and records it in mv_roots, fills in components and their inspector fields,
 * and finally passes every recorded root to EngineHost.ActivateScene. The build order matters
 * because later objects take references from earlier ones: BuildAssets supplies the prefabs and
 * inventory objects, and the level scripts exist before BuildNPC wires them into the NPC's voice
 * manager. The static fields keep handles to the built objects so the host can read them after
 * loading, as Program does with the player and the PA AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Samples;

// The example scene, built as the engine loads one: inactive roots get their components and inspector values, then
// are activated together. Prefabs and data assets sit under the inactive "Assets" holder.
public static class ExampleScene
{
	/// <summary>
	/// Every root here except assets is made through Root. Components find several of them by tag
	/// (GameController, CentralSystems, Player), so those tags must stay as Load sets them.
	/// </summary>
	public static GameObject gameController, centralSystems, player, levelSpawnController, uiSystem, mainCamera, npc, levelScripts, assets;

	public static SavedSettings savedSettings;
	public static GameInput gameInput;
	public static DebugCheats debugCheats;

	public static MoralitySystem moralitySystem;
	public static AlarmSystem alarmSystem;
	public static AudioSource paSource;
	public static TobiiManager tobiiManager;
	public static TutorialTextRemindersManager tutorialManager;
	public static BTVoiceManager paVoice, npcVoice;
	public static BTPAVBasicPlayer paPlayer, npcPlayer;

	public static PlayerCore playerCore;
	public static PlayerMovement playerMovement;
	public static PlayerInventory playerInventory;
	public static PlayerHealth playerHealth;
	public static Animator playerAnimator;

	public static HUDManager hudManager;
	public static UIController uiController;
	public static WN_UIInputAdapter uiInput;
	public static CameraMovement cameraMovement;

	public static BTEnemyCore npcCore;
	public static BTEnemySight npcSight;
	public static BTEnemyColor npcColor;
	public static FollowDialogSet npcFollowDialog;
	public static LevelScript scriptOnStopTalking, scriptDialogTriggered;

	// Assets
	public static InventoryObject note, rock;
	public static GameObject dialogPrefab, carriedBodyPrefab;

	/// <summary>
	/// Roots awaiting activation, in creation order; Root appends to it, so it must exist before
	/// the first Root call.
	/// </summary>
	static List<GameObject> mv_roots;

	public static void Load()
	{
		// Reset first, so only the roots collected by this call are handed to ActivateScene at the
		// end.
		mv_roots = new List<GameObject>();
		// The holder is made directly, not through Root, so it never enters mv_roots and stays
		// inactive; everything under it is inactive in the hierarchy and serves only as prefab or
		// data.
		assets = new GameObject("Assets");
		assets.SetActive(false);
		// Runs before any root because PlayerMovement, BasicDialogBoxManager and the NPC's voice
		// manager take the prefabs and inventory objects made here.
		BuildAssets();

		// The GameController tag matters: AlarmSystem, BTEnemyCore, CameraMovement and
		// CentralManager find SavedSettings through it.
		gameController = Root("GameController", "GameController", Vector3.zero);
		gameController.AddComponent<AudioSource>();
		gameInput = gameController.AddComponent<GameInput>();
		debugCheats = gameController.AddComponent<DebugCheats>();
		// Two silent 20 s tracks named Music_1 and Music_2.
		gameController.AddComponent<MusicManager>().m_musicTracks = Clips("Music", 2, 20f);
		savedSettings = gameController.AddComponent<SavedSettings>();

		centralSystems = Root("CentralSystems", "CentralSystems", Vector3.zero);
		centralSystems.AddComponent<PPClock>();
		moralitySystem = centralSystems.AddComponent<MoralitySystem>();
		centralSystems.AddComponent<PPStrings>();
		centralSystems.AddComponent<CentralManager>();
		alarmSystem = centralSystems.AddComponent<AlarmSystem>();
		// This is the only AudioSource on CentralSystems, so AlarmSystem's
		// GetComponent<AudioSource> picks it and PA lines play here; Program watches it to count
		// lines.
		paSource = centralSystems.AddComponent<AudioSource>();
		centralSystems.AddComponent<PPAchievementsManager>().m_characterMetAchievements = new int[] { -1, 0 };
		tobiiManager = centralSystems.AddComponent<TobiiManager>();
		tutorialManager = centralSystems.AddComponent<TutorialTextRemindersManager>();
		centralSystems.AddComponent<DifficultyLevelManager>();
		centralSystems.AddComponent<HashIDs>();
		// The one BTVoiceManager on CentralSystems, which BTEnemySight finds through that tag as
		// the PA voice manager.
		paVoice = centralSystems.AddComponent<BTVoiceManager>();
		// At 44100 samples per second, 0.5 s gives a 22050-sample silent clip.
		paVoice.m_staticBurstClip = Clip("PA_Static", 0.5f);
		// Four 3 s lines, PA_Line_1 to PA_Line_4, with 2 to 4 s between them.
		paPlayer = VoicePlayer(true, Clips("PA_Line", 4, 3f), 2f, 4f);
		paPlayer.m_includeSpecialDialogLines = true;
		// Tree adds the BehaviorTree component to CentralSystems with this single task.
		paVoice.m_conversationBT = Tree(centralSystems, paPlayer);
		SpecialDialogSet specialSet = new SpecialDialogSet { m_lines = Clips("PA_Special", 2, 4f), m_tags = new string[] { "Announcement" } };
		paVoice.specialDialogSets = new SpecialDialogSet[] { specialSet };
		paVoice.m_doSpecialDialog = true;
		// These delays are in minutes: the first special line waits 0.25 to 0.5 min (15 to 30 s),
		// and later ones are 30 to 60 s apart. The longest first delay, 30 s, is under the host's
		// 60 s run.
		paVoice.m_delayFirstSpecialDialogMinutesMin = 0.25f;
		paVoice.m_delayFirstSpecialDialogMinutesMax = 0.5f;
		paVoice.m_delayBetweenSpecialDialogMinutesMin = 0.5f;
		paVoice.m_delayBetweenSpecialDialogMinutesMax = 1f;

		// Starts at the origin, directly below the camera; BTEnemyCore, BTEnemySight and
		// CameraMovement find it by the Player tag.
		player = Root("Player", "Player", Vector3.zero);
		player.AddComponent<Rigidbody>();
		playerAnimator = player.AddComponent<Animator>();
		playerAnimator.rootMotionSpeedParameter = "Speed";
		player.AddComponent<AudioSource>();
		playerCore = player.AddComponent<PlayerCore>();
		playerMovement = player.AddComponent<PlayerMovement>();
		playerMovement.m_pickupBodySound = Clip("PickupBody", 1f);
		playerMovement.m_dropBodySound = Clip("DropBody", 1f);
		// Needs BuildAssets to have run already; otherwise this field would be null.
		playerMovement.m_carriedBodyPropPrefab = carriedBodyPrefab;
		playerInventory = player.AddComponent<PlayerInventory>();
		playerHealth = player.AddComponent<PlayerHealth>();
		player.AddComponent<PlayerCharSetup>();

		levelSpawnController = Root("LevelSpawnController", "LevelSpawnController", Vector3.zero);
		levelSpawnController.AddComponent<LevelSpawnController>();

		// BuildUI uses dialogPrefab from BuildAssets for the dialog box manager.
		BuildUI();

		// Sits 15 units above the player. CameraMovement.Start records that offset, so the camera
		// keeps a distance of 15, or 15 × 0.6 = 9 during a conversation zoom.
		mainCamera = Root("MainCamera", "MainCamera", new Vector3(0f, 15f, 0f));
		mainCamera.AddComponent<Camera>();
		cameraMovement = mainCamera.AddComponent<CameraMovement>();

		// The two LevelScript children are positioned here and handed to the NPC's voice manager
		// in BuildNPC, so this root must be built first.
		levelScripts = Root("LevelScripts", "Untagged", Vector3.zero);
		scriptOnStopTalking = Child<LevelScript>(levelScripts, "AlexStopTalkingScript");
		scriptOnStopTalking.transform.position = new Vector3(15f, 0f, 5f);
		scriptDialogTriggered = Child<LevelScript>(levelScripts, "AlexDialogScript");
		scriptDialogTriggered.transform.position = new Vector3(-10f, 0f, 12f);

		BuildNPC();

		// Every root made by Root goes in, in creation order; the Assets holder is left out.
		EngineHost.ActivateScene(mv_roots.ToArray());
	}

	static void BuildAssets()
	{
		// The note and rock are InventoryObject components on inactive children of Assets; the NPC
		// later lists both as desired objects.
		note = Child<InventoryObject>(assets, "Note");
		note.m_objectNameEnum = eInventoryObjectName.Note;
		note.m_isNote = true;
		note.m_sprite = new Sprite("Note");
		rock = Child<InventoryObject>(assets, "Rock");
		rock.m_objectNameEnum = eInventoryObjectName.Rock;
		rock.m_sprite = new Sprite("Rock");

		// The prop keeps its three renderers on children named Shirt, Skin and Hat, which
		// CarriedBody.SetColors recolours.
		carriedBodyPrefab = Child(assets, "CarriedBody");
		CarriedBody carriedBody = carriedBodyPrefab.AddComponent<CarriedBody>();
		carriedBody.m_shirtRenderer = Child<Renderer>(carriedBodyPrefab, "Shirt");
		carriedBody.m_skinRenderer = Child<Renderer>(carriedBodyPrefab, "Skin");
		carriedBody.m_hatRenderer = Child<Renderer>(carriedBodyPrefab, "Hat");

		// Mouse and controller UI sit under separate parents: the OK and Cancel buttons under
		// UIForMouse, and the button images and cancel text under UIForControllers.
		dialogPrefab = Child(assets, "BasicDialogBox");
		BasicDialogBox box = dialogPrefab.AddComponent<BasicDialogBox>();
		box.m_canvas = dialogPrefab.AddComponent<Canvas>();
		box.m_titleText = Child<Text>(dialogPrefab, "Title");
		box.m_bodyText = Child<Text>(dialogPrefab, "Body");
		box.m_UIForMouse = Child(dialogPrefab, "UIForMouse");
		box.m_OKButton = Child<Button>(box.m_UIForMouse, "OKButton");
		box.m_CancelButton = Child<Button>(box.m_UIForMouse, "CancelButton");
		box.m_UIForControllers = Child(dialogPrefab, "UIForControllers");
		box.m_okControllerButtonImage = Child<Image>(box.m_UIForControllers, "OKControllerButton");
		box.m_cancelControllerButtonImage = Child<Image>(box.m_UIForControllers, "CancelControllerButton");
		box.m_cancelForController = Child<Text>(box.m_UIForControllers, "CancelForController");
		FontSet fontSet = dialogPrefab.AddComponent<FontSet>();
		fontSet.m_fontEnglish = new Font("Font_English");
		fontSet.m_fontJapanese = new Font("Font_Japanese");
		FontSizeSet fontSizeSet = dialogPrefab.AddComponent<FontSizeSet>();
		fontSizeSet.m_fontSizeEnglish = 24;
		fontSizeSet.m_fontSizeJapanese = 20;
		fontSizeSet.m_fontSizeChinese = 20;
		fontSizeSet.m_fontSizeRussian = 22;
		FontChanger fontChanger = dialogPrefab.AddComponent<FontChanger>();
		fontChanger.m_font1Set = fontSet;
		// Font swaps cover the title, body and controller cancel text, while the size swaps below
		// cover only the title and body.
		fontChanger.m_font1ChangeObjects = new Text[] { box.m_titleText, box.m_bodyText, box.m_cancelForController };
		fontChanger.m_fontSizeSet1 = fontSizeSet;
		fontChanger.m_fontSize1ChangeObjects = new Text[] { box.m_titleText, box.m_bodyText };
	}

	static void BuildUI()
	{
		uiSystem = Root("UISystem", "UISystem", Vector3.zero);
		// The HUD canvas made here is also the canvas the UI input adapter starts on.
		Canvas hudCanvas = uiSystem.AddComponent<Canvas>();
		hudManager = uiSystem.AddComponent<HUDManager>();
		hudManager.m_scriptText = Child<Text>(uiSystem, "ScriptText");
		hudManager.m_helpTextPromptImage = Child<Image>(uiSystem, "HelpTextPrompt");
		// The help prompt, conversation head and trunk text all start hidden.
		hudManager.m_helpTextPromptImage.enabled = false;
		hudManager.m_helpTextPromptSprites = new Sprite[] { new Sprite("Prompt_ViewMode") };
		hudManager.m_conversationHeadImage = Child<Image>(uiSystem, "ConversationHead");
		hudManager.m_conversationHeadImage.enabled = false;
		hudManager.m_trunkText = Child<Text>(uiSystem, "TrunkText");
		hudManager.m_trunkText.enabled = false;
		hudManager.m_frameRateDisplay = Child<Text>(uiSystem, "FrameRate");
		hudManager.m_spriteXPSButton = new Sprite("Button_PS_X");
		hudManager.m_spriteCirclePSButton = new Sprite("Button_PS_Circle");
		hudManager.m_spriteKeyboardSpace = new Sprite("Key_Space");
		hudManager.m_spriteKeyboardEsc = new Sprite("Key_Esc");

		uiController = uiSystem.AddComponent<UIController>();
		uiController.m_blackFadeImage = Child<Image>(uiSystem, "BlackFade");
		// Fully transparent black, so the scene starts unfaded.
		uiController.m_blackFadeImage.color = new Color(0f, 0f, 0f, 0f);
		BlackFadeDebugger fadeDebugger = uiSystem.AddComponent<BlackFadeDebugger>();
		fadeDebugger.m_targetController = uiController;
		fadeDebugger.m_txtBlackFadeStatus = Child<Text>(uiSystem, "BlackFadeStatus");
		fadeDebugger.m_txtBlackFadeAlpha = Child<Text>(uiSystem, "BlackFadeAlpha");
		uiSystem.AddComponent<FrameRateDisplay>();
		uiSystem.AddComponent<DebugTextPrint>().m_myHUDText = Child<Text>(uiSystem, "DebugText");
		uiSystem.AddComponent<BasicDialogBoxManager>().m_BasicDialogPrefab = dialogPrefab;
		uiSystem.AddComponent<EventSystem>();
		// The input adapter lives on its own child of UISystem, not on the root.
		uiInput = Child<WN_UIInputAdapter>(uiSystem, "UIInput");
		uiInput.m_currentUICanvas = hudCanvas;
	}

	static void BuildNPC()
	{
		// Alex starts at (3, 0, 4), which is 5 units from the player at the origin.
		npc = Root("Alex", "Untagged", new Vector3(3f, 0f, 4f));
		npcCore = npc.AddComponent<BTEnemyCore>();
		npcCore.m_speicalNPCType = eSpecialNPCType.Alex;
		npcCore.m_myMeetObjective = PPObjectives.MeetAlex;
		npcSight = npc.AddComponent<BTEnemySight>();
		npc.AddComponent<AudioSource>();
		npcVoice = npc.AddComponent<BTVoiceManager>();
		npcVoice.m_canBeTalkedTo = true;
		npcVoice.m_canReceiveObject = true;
		npcVoice.m_npcName = "Alex";
		npcVoice.m_npcNameEnum = NPCName.Alex;
		npcVoice.m_doChapterTitle = true;
		npcVoice.m_myHeadSprite = new Sprite("Head_Alex");
		npcVoice.m_startDisabled = true;
		// Both objects come from BuildAssets, which must run first.
		npcVoice.m_desiredObject = new InventoryObject[] { note, rock };
		npcVoice.m_scriptOnStopTalking = scriptOnStopTalking;
		npcVoice.m_scriptDialogTriggered = scriptDialogTriggered;

		// The follow-dialog set lives under the inactive Assets holder, not on the NPC; only the
		// voice manager references it.
		npcFollowDialog = Child<FollowDialogSet>(assets, "AlexFollowDialog");
		// One 2 s clip each for start and pause, three while following, two apocalypse clips, and
		// 2 to 4 s between intermittent lines.
		npcFollowDialog.m_startFollowClips = Clips("Alex_StartFollow", 1, 2f);
		npcFollowDialog.m_pauseFollowClips = Clips("Alex_PauseFollow", 1, 2f);
		npcFollowDialog.m_whileFollowingClips = Clips("Alex_Following", 3, 2f);
		npcFollowDialog.m_whileFollowingApocalypseClips = Clips("Alex_Apocalypse", 2, 2f);
		npcFollowDialog.m_intermitentDialogDelayMin = 2f;
		npcFollowDialog.m_intermitentDialogDelayMax = 4f;
		npcVoice.m_followDialog = npcFollowDialog;

		BTVChangeAIState changeState = new BTVChangeAIState { m_enableFollowOption = true };
		npcPlayer = VoicePlayer(false, Clips("Alex_Line", 3, 2f), 1f, 2f);
		npcPlayer.m_playDialogInOrder = true;
		// The conversation tree runs the state change that turns on the follow option before the
		// voice player, which plays its three lines in order with 1 to 2 s between.
		npcVoice.m_conversationBT = Tree(npc, changeState, npcPlayer);

		// Each palette has a single entry, so the only colours BTEnemyColor.Awake can store are
		// red, yellow and that skin tone. The palettes must be filled before activation, since
		// Awake reads their lengths.
		npcColor = Child<BTEnemyColor>(npc, "Model");
		npcColor.m_hatColors = new Color[] { Color.red };
		npcColor.m_shirtColors = new Color[] { Color.yellow };
		npcColor.m_skinColors = new Color[] { new Color(0.9f, 0.75f, 0.6f) };
	}

	static GameObject Root(string name, string tag, Vector3 position)
	{
		GameObject root = new GameObject(name);
		// Deactivated at once, so components added afterwards run Awake only on activation and see
		// the values Load assigns.
		root.SetActive(false);
		root.tag = tag;
		root.transform.position = position;
		mv_roots.Add(root);
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// With worldPositionStays false the child sits at the parent's origin, and it is inactive
		// in the hierarchy while its parent is.
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	/// <summary>
	/// Returns the component on the new child, so the component's transform is the child's, which
	/// is how the level scripts get positioned.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	static BehaviorTree Tree(GameObject owner, params Task[] tasks)
	{
		BehaviorTree tree = owner.AddComponent<BehaviorTree>();
		// The tasks keep the order they were passed in.
		tree.m_tasks.AddRange(tasks);
		return tree;
	}

	// The task reads every clip array: unused ones are empty.
	static BTPAVBasicPlayer VoicePlayer(bool playOnPA, AudioClip[] coreDialog, float delayMin, float delayMax)
	{
		// Fields not set from the arguments keep the task's defaults; callers set
		// m_includeSpecialDialogLines or m_playDialogInOrder afterwards.
		BTPAVBasicPlayer voicePlayer = new BTPAVBasicPlayer();
		voicePlayer.m_playOnPA = playOnPA;
		voicePlayer.m_coreDialog = coreDialog;
		voicePlayer.m_delayBtwnCoreDlgMin = delayMin;
		voicePlayer.m_delayBtwnCoreDlgMax = delayMax;
		// One empty array is shared by all eleven unused clip lists; nothing can be written into a
		// zero-length array.
		AudioClip[] none = new AudioClip[0];
		voicePlayer.m_startDialog = voicePlayer.m_concludingDialog = voicePlayer.m_lightMoralityDialog = voicePlayer.m_darkMoralityDialog = none;
		voicePlayer.m_mixedMoralityDialog = voicePlayer.m_isaacDarkRebeccaLightDialog = voicePlayer.m_isaacLightRebeccaDarkDialog = none;
		voicePlayer.m_isaacLightMoralityDialog = voicePlayer.m_isaacDarkMoralityDialog = none;
		voicePlayer.m_rebeccaLightMoralityDialog = voicePlayer.m_rebeccaDarkMoralityDialog = none;
		return voicePlayer;
	}

	// Blank placeholder audio
	static AudioClip Clip(string name, float seconds)
	{
		// The length in samples is seconds × 44100, truncated to an int, for a mono, non-streamed
		// clip; 3 s gives 132300 samples.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static AudioClip[] Clips(string name, int count, float seconds)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			// Names are numbered from 1, so Clips("Alex_Line", 3, 2f) makes Alex_Line_1,
			// Alex_Line_2 and Alex_Line_3; a count of zero gives an empty array.
			clips[i] = Clip(name + "_" + (i + 1), seconds);
		}
		return clips;
	}
}

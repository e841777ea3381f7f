/*
 * Runs one NPC's spoken side: it keeps the conversation behaviour tree running or stopped, decides
 * when the player may talk to the NPC or hand it objects, and plays timed special lines, follow
 * lines and PA voice lines. Awake caches scene components and seeds the runtime flags from the
 * inspector values, and Start then starts or stops the tree. Each Update ends a player
 * conversation on death or distance, matches the tree's execution status to mv_voiceRunning, and
 * advances the PA off timer, the special dialog and the follow dialog. CanReceiveObject and
 * ReceiveObject must be called in that order and use the same priority. Runtime state is written
 * to VoiceManagerSaveData and read back from it for saves.
 */
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Implements ISaveDataContainer through GetSaveData and RestoreFromSave at the end of the class;
/// only the mv_ runtime flags passed to CreateSaveData are saved.
/// </summary>
public class BTVoiceManager : MonoBehaviour,ISaveDataContainer
{
    /// <summary>
    /// Copied into mv_canBeTalkedToNow in Awake; only the runtime copy changes during play.
    /// </summary>
    public bool m_canBeTalkedTo;
    /// <summary>
    /// Copied into mv_canReceiveObjectsNow in Awake.
    /// </summary>
    public bool m_canReceiveObject;
    /// <summary>
    /// Read only through CanBeAttackedWhileTalking.
    /// </summary>
    public bool m_canBeAttackedWhileTalking;

    public string m_npcName;
    public NPCName m_npcNameEnum;
    /// <summary>
    /// Shown through DoChapterTitle on the first talk, and only when m_doChapterTitle is set.
    /// </summary>
    public eChapterTitles m_chapterTitle = eChapterTitles.BillieMet;
    public bool m_doChapterTitle;

    public Sprite m_myHeadSprite;

    public BehaviorTree m_conversationBT;
    /// <summary>
    /// When set, Start disables the tree instead of enabling it. Start also disables it when no
    /// tree is assigned.
    /// </summary>
    public bool m_startDisabled;

    public bool m_alwaysDoIndicator;

    /// <summary>
    /// Squared in Awake into m_distanceToStopTalkingSqr; for example 4 becomes 16.
    /// </summary>
    public float m_distanceToStopTalking = 4f;
    /// <summary>
    /// Triggered by StopTalking, but only when a player conversation was running.
    /// </summary>
    public LevelScript m_scriptOnStopTalking;
    /// <summary>
    /// In this class it is only drawn as a gizmo arrow.
    /// </summary>
    public LevelScript m_scriptDialogTriggered;

    /// <summary>
    /// Wanted in order: mv_currentDesiredObject walks through this array and moves on when an entry
    /// becomes GivenDiscussed.
    /// </summary>
    public InventoryObject[] m_desiredObject;
    /// <summary>
    /// -1 means no main objective; GetMainObjectiveObject also returns null when the index is past
    /// the end of m_desiredObject.
    /// </summary>
    public int m_mainObjectiveObjectIndex = -1;
    /// <summary>
    /// -1 turns off the inventory-marker check in CheckDesiredObjectsStillValid.
    /// </summary>
    public int m_showAlexDesiredObjectIndex = -1;
    /// <summary>
    /// Index into m_desiredObject of the object asked for now; -1 when the array is empty or every
    /// entry has been discussed.
    /// </summary>
    int mv_currentDesiredObject = -1;
    /// <summary>
    /// When set, the gun request comes before the join-cult and desired-object options in both
    /// CanReceiveObject and ReceiveObject.
    /// </summary>
    public bool m_desireAllGuns;
    public bool m_disablePlayerSeenWPAfterTalk;
    HUDManager m_hudManager;

    CentralManager m_centralManager;
    PPClock m_clock;
    MoralitySystem m_moralitySystem;
    DebugCheats m_debugCheats;
    SavedSettings m_savedSettings;

    BTEnemyCore m_enemyCore;
    BTEnemySight m_enemySight;
    AlarmSystem m_alarmSystem;

    GameObject m_player;
    PlayerCore m_playerCore;
    PlayerMovement m_playerMovement;
    PlayerHealth m_playerHealth;
    PlayerInventory m_playerInventory;
    /// <summary>
    /// Update compares the squared distance against this value each frame, so no square root is
    /// needed.
    /// </summary>
    float m_distanceToStopTalkingSqr;

    LevelSpawnController m_levelSpawnController;
    CameraMovement m_cameraMovement;

    /// <summary>
    /// Cleared by PlayerTalkTo and set again by StopTalking, so a conversation in progress can't be
    /// started again.
    /// </summary>
    bool mv_canBeTalkedToNow;
    [HideInInspector]
    public bool mv_canReceiveObjectsNow;
    [HideInInspector]
    public bool mv_canBeAskedToFollowPlayer; //When the NPC can join up because player asked them to
    [HideInInspector]
    public bool mv_followPlayer; // TRUE when NPC actually following
    [HideInInspector]
    public bool mv_pauseFollowingPlayer;
    [HideInInspector]
    public List<eGiveObjectState> mv_desiredObjectState;
    [HideInInspector]
    public eGiveObjectState mv_gunGiveState;
    [HideInInspector]
    public eGiveObjectState mv_joinCultState;
    [HideInInspector]
    public bool mv_stopWaypointTalking;
    [HideInInspector]
    public float mv_currentVoiceEndTime;
    [HideInInspector]
    public eConversationState mv_conversationState;
    [HideInInspector]
    public bool mv_currentlyTalkingToPlayer;
    [HideInInspector]
    public AudioClip mv_specialLineOfDialog;
    [HideInInspector]
    public string[] mv_specialLineOfDialogTags;
    [HideInInspector]
    public bool mv_specialDialogIsMusic;
    [HideInInspector]
    public bool mv_specialDialogMusicClearedToPlay;// program controlled: when music says its ok to play

    [HideInInspector]
    public List<AudioClip> mv_globalDialogLinesInPlayOrder;

    public FollowDialogSet m_followDialog;
	/// <summary>
	/// Starts at 0, so the first while-following line can play as soon as following begins and the
	/// clock is past zero.
	/// </summary>
	float m_timeForNextRandomFollowDialog;
    /// <summary>
    /// Working queues for the follow lines: clips are taken from the front and the queue is
    /// refilled from m_followDialog once it empties.
    /// </summary>
    List<AudioClip> m_currentStartFollowClips;
    List<AudioClip> m_currentPauseFollowClips;
    List<AudioClip> m_currentWhileFollowingClips;
    List<AudioClip> m_currentApocalypseFollowingClips;
	public bool m_allowFollowAtStart;

	PPStrings m_strings;
    PPAchievementsManager m_achievementsManager;


	//Stuff for PA
	bool mv_voiceRunning = true;
	[HideInInspector]
	public int mv_currentVoiceIndex = -1;
    /// <summary>
    /// -1 means the PA off timer is idle; any other value is the clock time of the last
    /// TurnOffPAObjectNearby call.
    /// </summary>
    float mv_PAVoiceOffTime = -1;

    [HideInInspector]
    public bool[] mv_convChoiceBankValid;

    [Header("Stuff for PA")]
    public float m_delayPAVoiceOffObjectNearby = 3f;
	public AudioClip m_staticBurstClip;

    public bool m_doSpecialDialog;
    /// <summary>
    /// The four min/max delays below are in minutes and are multiplied by 60 wherever they are
    /// used.
    /// </summary>
    public float m_delayFirstSpecialDialogMinutesMin= 1f;
    public float m_delayFirstSpecialDialogMinutesMax = 2f;
    public float m_delayBetweenSpecialDialogMinutesMin = 1f;
    public float m_delayBetweenSpecialDialogMinutesMax = 2f;
    /// <summary>
    /// In minutes. At the default of -1 the threshold is -60 seconds, so the repeat check blocks
    /// nothing while the elapsed time is not negative.
    /// </summary>
    public float m_minDelayBeforeRepeatSpecialDialog = -1f;
    public SpecialDialogSet[] specialDialogSets;
    [HideInInspector]
    public int mv_specialLineOfDialogToPlayIndex = -1;
    /// <summary>
    /// -1 before the first set is chosen, and equal to specialDialogSets.Length once every set has
    /// been passed over.
    /// </summary>
    int mv_currentSpecialDialogSet = -1;
    /// <summary>
    /// Clock time at which the next special line is due; -1 stops UpdateSpecialDialogLines from
    /// running.
    /// </summary>
    float mv_delayUntilSpecialDialog = -1;
    /// <summary>
    /// Scales the delay between special lines once GetDialogDelayModifier's conditions are met.
    /// </summary>
    public float m_dialogDelayModifier = 1.5f;
    /// <summary>
    /// In minutes; compared as 60 times this value against total gameplay seconds.
    /// </summary>
    public int m_totalGameTimeForDelayMod = 60;//60 minutes
    /// <summary>
    /// Game-logic gate for the PA voice, kept apart from the debug cheat flag so that EnablePAVoice
    /// needs both.
    /// </summary>
    bool mv_gameLogicPAVoiceOn = true;

    //Stuff for PA

    void Awake()
    {
        GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
        m_clock = centralSystems.GetComponent<PPClock>();
        m_moralitySystem = GameObject.FindGameObjectWithTag("CentralSystems").GetComponent<MoralitySystem>();
        m_cameraMovement = Camera.main.gameObject.GetComponent<CameraMovement>();
        m_strings = centralSystems.GetComponent<PPStrings>();
        m_centralManager = centralSystems.GetComponent<CentralManager>();
        m_alarmSystem = centralSystems.GetComponent<AlarmSystem>();
        m_achievementsManager = centralSystems.GetComponent<PPAchievementsManager>();

        // Six slots, all valid at start.
        mv_convChoiceBankValid = new bool[6];
        for (int i = 0; i < mv_convChoiceBankValid.Length; i++)
        {
            mv_convChoiceBankValid[i] = true;
        }

        // Starting the end time at the current clock keeps LinePlaying false until a line sets a
        // later end time.
        mv_currentVoiceEndTime = m_clock.time;

        mv_canBeTalkedToNow = m_canBeTalkedTo;
        mv_canReceiveObjectsNow = m_canReceiveObject;

        // Add appends, so the list ends with one entry per desired object only if it starts empty.
        for (int i = 0; i < m_desiredObject.Length; i++)
        {
            mv_desiredObjectState.Add(eGiveObjectState.NotGiven);
        }
        mv_gunGiveState = eGiveObjectState.NotGiven;
        // unset keeps the join-cult option out of CanReceiveObject until something sets this state
        // to NotGiven.
        mv_joinCultState = eGiveObjectState.unset;

        // Begin with the first wanted object, or -1 when none are configured.
        if (m_desiredObject.Length > 0)
        {
            mv_currentDesiredObject = 0;
        }
        else
        {
            mv_currentDesiredObject = -1;
        }

        mv_canBeAskedToFollowPlayer = m_allowFollowAtStart;
        mv_followPlayer = false;
        mv_pauseFollowingPlayer = false;
        

		m_player = GameObject.FindGameObjectWithTag("Player");
		m_playerCore = m_player.GetComponent<PlayerCore >();
        m_playerMovement = m_player.GetComponent<PlayerMovement>();
        m_playerInventory = m_player.GetComponent<PlayerInventory>();
        m_playerHealth = m_player.GetComponent<PlayerHealth>();

        m_enemyCore = GetComponent<BTEnemyCore>();
        m_enemySight = GetComponent<BTEnemySight>();

        m_distanceToStopTalkingSqr = m_distanceToStopTalking * m_distanceToStopTalking;

		mv_currentlyTalkingToPlayer = false;
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        m_debugCheats = gameController.GetComponent<DebugCheats>();
        m_savedSettings = gameController.GetComponent<SavedSettings>();
        m_levelSpawnController = GameObject.FindGameObjectWithTag("LevelSpawnController").GetComponent<LevelSpawnController>();

		m_hudManager = HUDManager.GetHudManager();

        // A missing tree only logs a message; every later use of the tree checks for null first.
        if (m_conversationBT == null)
        {
            Debug.Log("BTVoiceManager has no behavior Tree! " + gameObject.name + " X " + transform.position.x + " Z " + transform.position.z);
        }

        mv_globalDialogLinesInPlayOrder = new List<AudioClip>();

    }

	void Start ()
    {
        // -1 makes Update choose the first special dialog set once the level scripts are running.
        mv_currentSpecialDialogSet = -1;
        if (!m_startDisabled && m_conversationBT != null)
        {
		    EnableVoice();
		}
		else
		{
			DisableVoice();
		}

        if (m_doSpecialDialog)
        {
            // Schedules the first special line. For example, with min 1 and max 2, it falls due 60
            // to 120 seconds from now.
            mv_delayUntilSpecialDialog = m_clock.time + RandomPP.Range(m_delayFirstSpecialDialogMinutesMin * 60, m_delayFirstSpecialDialogMinutesMax * 60);//first call time
        }

        InitializeFollowDialog();
	}

	
	void Update () 
    {
        // Runs only once. It waits for mv_levelScriptsGo, and after IncrementSpecialDialogSet the
        // index is no longer -1.
        if (specialDialogSets.Length>0 && m_centralManager.mv_levelScriptsGo && mv_currentSpecialDialogSet == -1)//waiting til levelScripts to init
        {
            IncrementSpecialDialogSet();
        }
		if (mv_currentlyTalkingToPlayer)
		{
			// On death the camera zoom is ended here, then StopTalking runs with its defaults,
			// which stop the NPC's audio.
			if (m_playerHealth.IsPlayerDead())
			{
                m_cameraMovement.PlayerConversationEndAutoZoom();
                StopTalking();
			}
			else if ((m_player.transform.position - transform.position).sqrMagnitude > m_distanceToStopTalkingSqr)
			{
				// Out of range: the conversation ends with its behaviour reset, but the current
				// audio keeps playing.
				StopTalkingNotDead();
			}

            m_cameraMovement.SetConversationAvailableTime();
		}
		
        //now it checks if behaviortree is enabled or disabled
        if (m_conversationBT != null)
        {
            // Keeps the tree matched to mv_voiceRunning: a tree that finished or was stopped
            // elsewhere is started again, and one that should be off is disabled.
            if (mv_voiceRunning)
            {
                if (m_conversationBT.ExecutionStatus != BehaviorDesigner.Runtime.Tasks.TaskStatus.Running)
                {
                    EnableVoice();
                }

            }
            else if (!mv_voiceRunning && m_conversationBT.ExecutionStatus != BehaviorDesigner.Runtime.Tasks.TaskStatus.Inactive)
            {
                DisableVoice();
            }
        }

        UpdatePAVoiceOffTimer();
        UpdateSpecialDialogLines();
        UpdateFollowingDialog();

        // StopTalking is called every frame while the ending titles are up.
        if (m_moralitySystem.m_inEndingTitles)
        {
            StopTalking();
        }
	}

    void UpdateSpecialDialogLines()
    {
        // Needs special dialog turned on, a valid current set and a scheduled time.
        if (m_doSpecialDialog && mv_currentSpecialDialogSet != -1 && mv_currentSpecialDialogSet < specialDialogSets.Length && mv_delayUntilSpecialDialog != -1)
        {
            if (mv_delayUntilSpecialDialog < m_clock.time || m_debugCheats.m_doSpecialDialogNow)
            {
                // Cleared at once so that the debug cheat forces only one line.
                m_debugCheats.m_doSpecialDialogNow = false;

                string[] tags;
                // When this returns null the due time is not moved, so the next frame at once
                // tries the set chosen below.
                AudioClip linePlaying = specialDialogSets[mv_currentSpecialDialogSet].GetSpecialLine(m_moralitySystem, out tags);
                
                if(linePlaying != null)
                {
                    mv_specialLineOfDialog = linePlaying;
                    mv_specialLineOfDialogToPlayIndex = mv_currentSpecialDialogSet;
                    mv_specialLineOfDialogTags = tags;
                    mv_specialDialogIsMusic = specialDialogSets[mv_currentSpecialDialogSet].m_isMusic;
                    float delayModifier = GetDialogDelayModifier();
                    // Next due time is the line length plus a random gap. For example, a 10 s clip
                    // with min 1, max 2 and modifier 1.5 gives now + 10 + 90 to 180 s.
                    mv_delayUntilSpecialDialog = m_clock.time + linePlaying.length + RandomPP.Range(m_delayBetweenSpecialDialogMinutesMin * 60*delayModifier, m_delayBetweenSpecialDialogMinutesMax * 60*delayModifier);//next call time
                }

                // The set index only moves forward, so each set gets at most one attempt per run
                // of this component.
                IncrementSpecialDialogSet();
            }
        }
    }
    
    /// <summary>
    /// Records the game number and total gameplay time for the queued set, which
    /// IncrementSpecialDialogSet reads next time. It must be called while a set index is queued,
    /// because the index is -1 otherwise.
    /// </summary>
    public void SpecialLineOfDialogPlayed()
    {
        m_savedSettings.mv_dialogSetLastPlayed[mv_specialLineOfDialogToPlayIndex] = m_savedSettings.mv_gamesStarted;
        m_savedSettings.mv_dialogSetLastPlayedTime[mv_specialLineOfDialogToPlayIndex] = m_moralitySystem.GetGrandTotalGameplayTime();
        mv_specialLineOfDialog = null;
        mv_specialLineOfDialogToPlayIndex = -1;
    }
    /// <summary>
    /// Moves to the next set that passes a random roll. When none passes, the index stops at
    /// specialDialogSets.Length and UpdateSpecialDialogLines goes quiet.
    /// </summary>
    void IncrementSpecialDialogSet()
    {
        while (mv_currentSpecialDialogSet < specialDialogSets.Length)
        {
            mv_currentSpecialDialogSet++;//new set to check odds

            if (mv_currentSpecialDialogSet < specialDialogSets.Length)
            {
                // -1 means the set has no recorded last game, so it counts as never played.
                int gamesSinceLastPlayed = -1;
                if ( m_savedSettings.mv_dialogSetLastPlayed[mv_currentSpecialDialogSet] != -1)
                {//not a new game - it has been played
                    // Takes the game it was last played in from the games-started count, and then one more, because the
                    // started-games counter moves up only on returning to the menu. For example,
                    // last played in game 5 with the counter now at 7 gives 7 - 5 - 1 = 1 game
                    // since.
                    gamesSinceLastPlayed = m_savedSettings.mv_gamesStarted - m_savedSettings.mv_dialogSetLastPlayed[mv_currentSpecialDialogSet];//it doesn't get incremented until menu returned to, so we need to subtract 1
                    gamesSinceLastPlayed--;
                    if (gamesSinceLastPlayed < 0)//sanity check
                    {
                        Debug.LogError("HowLongAgoPlayed special dialog is negative - should be impossible");
                    }
                }
                //figure out chances of playing it            
                float chance = 1;
                if (gamesSinceLastPlayed != -1)
                {//played before
                    // The chance table is read by games since last played, and the last entry is
                    // used past its end. For example, [0, 0.2, 0.5] gives 0.2 at 1 game and 0.5 at
                    // 5.
                    if (gamesSinceLastPlayed < specialDialogSets[mv_currentSpecialDialogSet].m_playChance.Length)
                    {
                        chance = specialDialogSets[mv_currentSpecialDialogSet].m_playChance[gamesSinceLastPlayed];
                    }
                    else
                    {
                        chance = specialDialogSets[mv_currentSpecialDialogSet].m_playChance[specialDialogSets[mv_currentSpecialDialogSet].m_playChance.Length - 1];//use default minimum chance
                    }
                }
                else
                {//never played before
                    chance = specialDialogSets[mv_currentSpecialDialogSet].m_neverPlayedChance;
                }

                // Despite the name, this holds the total-gameplay timestamp from when the set last
                // played, or -1.
                float timeSincePlayed = m_savedSettings.mv_dialogSetLastPlayedTime[mv_currentSpecialDialogSet];
                if( timeSincePlayed != -1)
                {
                    // For example, a 30 minute minimum is 1800 s; if only 1000 s of gameplay have
                    // passed since, the chance becomes 0.
                    if( m_moralitySystem.GetGrandTotalGameplayTime() - timeSincePlayed < m_minDelayBeforeRepeatSpecialDialog*60)
                    {
                        chance = 0;//too soon
                    }
                }
                // A chance of 0 never passes; on a failed roll the loop goes on to the next set.
                if (RandomPP.Range(0, 1f) < chance)
                {
                    break;
                }
            }
            else//ran out of sets
            {
                break;
            }

        }
    }

    /// <summary>
    /// Returns 1, or m_dialogDelayModifier after any ending has been reached or total gameplay
    /// passes m_totalGameTimeForDelayMod minutes, for example 3600 s at the default of 60.
    /// </summary>
    public float GetDialogDelayModifier()
    {
        float delayModifier = 1;
        if (m_savedSettings.m_endingsAchievedCount > 0 || m_moralitySystem.GetGrandTotalGameplayTime() > 60*m_totalGameTimeForDelayMod)//after played through full game once or after 60 minutes of playing
        {
            delayModifier = m_dialogDelayModifier;
        }
        return delayModifier;
    }

    /// <summary>
    /// Applies only while the current desired object is the m_showAlexDesiredObjectIndex entry.
    /// Marking it GivenDiscussed makes SetDesiredObjectState move on to the next object.
    /// </summary>
    void CheckDesiredObjectsStillValid()
    {
        if ((m_showAlexDesiredObjectIndex != -1) && (mv_currentDesiredObject == m_showAlexDesiredObjectIndex))
        {//Alex asks the same thing over and over until she sees the target specific marker from the REVENGE goal to check you got it
            if (m_playerInventory.HasTargetSpecificMarker())//she checked it
            {
                SetDesiredObjectState(mv_currentDesiredObject, eGiveObjectState.GivenDiscussed);
            }
        }
    }
    /// <summary>
    /// Reports what the NPC would accept now without changing inventory. The outputs tell the
    /// caller which option to show: a named object, the guns, or the join-cult choice.
    /// </summary>
    public bool CanReceiveObject(out string objectName, out bool showObjectOnly, out bool joinCultOption)
    {
        bool retVal = false;
        objectName = string.Empty;
        showObjectOnly = false;
        joinCultOption = false;

        // Runs first so that an object already satisfied by the marker isn't offered.
        CheckDesiredObjectsStillValid();

        if (mv_canReceiveObjectsNow)
        {
            // When guns are wanted but the player holds none, the gun request is marked as done,
            // and receiving stays shut off for later checks; this one still goes on to the options below.
            if (m_desireAllGuns && mv_gunGiveState == eGiveObjectState.NotGiven)
            {
                if (!m_playerInventory.HasAnyGun())
                {
                    mv_gunGiveState = eGiveObjectState.GivenDiscussed;
                    mv_canReceiveObjectsNow = false;//skip it
                }
            }
             
            
            // Checked again because the block above may have just marked the guns as done.
            if (m_desireAllGuns && mv_gunGiveState == eGiveObjectState.NotGiven)
            {
                objectName = m_strings.GUNS;
                retVal = true;
            }
            else if (mv_joinCultState == eGiveObjectState.NotGiven)
            {
                joinCultOption = true;
                objectName = string.Empty;
                retVal = true;
            }
            else if (mv_currentDesiredObject != -1 && mv_desiredObjectState[mv_currentDesiredObject] == eGiveObjectState.NotGiven && m_playerInventory.HasObjectAnywhere(m_desiredObject[mv_currentDesiredObject]))
            {
                // The player's own instance is used for the displayed name.
                InventoryObject playersObject = m_playerInventory.GetActualInventoryObject(m_desiredObject[mv_currentDesiredObject]);
                objectName = m_strings.GetInventoryObjectNameString(playersObject.m_objectNameEnum);
                // Notes are only shown, which matches ReceiveObject leaving notes in the
                // inventory.
                if (playersObject.IsNote())
                {
                    showObjectOnly = true;
                }
                else
                {
                    showObjectOnly = false;
                }
                retVal = true;
            }
        }

        return retVal;
    }

    /// <summary>
    /// Takes the option that CanReceiveObject offered, using the same priority order. It does not
    /// check the inventory again, so it relies on that earlier call.
    /// </summary>
    public bool ReceiveObject()
    {
        bool retVal = false;
        if (m_desireAllGuns && mv_gunGiveState == eGiveObjectState.NotGiven)
        {
            m_playerInventory.RemoveAllGuns();
            // After the guns are handed over, the conversation goes back to HasntTalked.
            ChangeConversationState(eConversationState.HasntTalked);
            mv_gunGiveState = eGiveObjectState.Given;
            retVal = true;
            mv_canReceiveObjectsNow = false;//only one at a time
        }

        else if (mv_joinCultState == eGiveObjectState.NotGiven)
        {
            m_moralitySystem.TriggerJoinCultEnding();
            mv_joinCultState = eGiveObjectState.Given;
            retVal = true;
        }
        else if (mv_currentDesiredObject != -1 && mv_desiredObjectState[mv_currentDesiredObject] == eGiveObjectState.NotGiven)
        {
            // Set to Given rather than GivenDiscussed, so mv_currentDesiredObject stays on this
            // object until something marks it discussed.
            mv_desiredObjectState[mv_currentDesiredObject] = eGiveObjectState.Given;
            if (!m_desiredObject[mv_currentDesiredObject].IsNote())
            {
                m_playerInventory.RemoveInventoryObject(m_desiredObject[mv_currentDesiredObject],true);
            }
            retVal = true;
        }

        return retVal;
    }

    /// <summary>
    /// State changes go through here so that the player's conversation input mode is on only in
    /// ConversationChoice.
    /// </summary>
    public void ChangeConversationState(eConversationState setConversationState)
    {
        mv_conversationState = setConversationState;

        if(mv_conversationState == eConversationState.ConversationChoice)
        {
            m_playerCore.SetConversationInputMode(true);
        }
        else
        {
            m_playerCore.SetConversationInputMode(false);
        }
    }

    /// <summary>
    /// Advances mv_currentDesiredObject only when the current entry becomes GivenDiscussed. For
    /// example, with 3 objects, index 2 moves to 3, which equals the length and so becomes -1.
    /// </summary>
    public void SetDesiredObjectState(int objectIndex, eGiveObjectState newState)
    {
        if(objectIndex< mv_desiredObjectState.Count)
        {
            mv_desiredObjectState[objectIndex] = newState;
            if(newState == eGiveObjectState.GivenDiscussed && objectIndex == mv_currentDesiredObject)
            {
                mv_currentDesiredObject++;
                if(mv_currentDesiredObject == m_desiredObject.Length)
                {
                    mv_currentDesiredObject = -1;
                }
            }
        }
        else
        {
            Debug.LogError("SetDesiredObjectState out of bounds.");
        }

        // Every call logs the whole state list.
        for (int i = 0; i < mv_desiredObjectState.Count; i++)
        {
            Debug.Log("Receive Object State " + i + " " + mv_desiredObjectState[i]);
        }
    }

    /// <summary>
    /// Returns false and logs when the index is not below the list count.
    /// </summary>
    public bool IsDesiredObjectState(int objectIndex, eGiveObjectState checkState)
    {
        bool retVal = false;
        if (objectIndex < mv_desiredObjectState.Count)
        {
            if(mv_desiredObjectState[objectIndex] == checkState)
            {
                retVal = true;
            }
        }
        else
        {
            Debug.LogError("SetDesiredObjectState out of bounds.");
        }
        return retVal;
    }

    public InventoryObject GetMainObjectiveObject()
    {
        InventoryObject retVal = null;
        if (m_mainObjectiveObjectIndex != -1 && m_mainObjectiveObjectIndex< m_desiredObject.Length)
        {
            retVal= m_playerInventory.GetActualInventoryObject(m_desiredObject[m_mainObjectiveObjectIndex]);
        }
        return retVal;
    }

    public void ClearDialogLines(List<AudioClip> dialogList)
    {
        dialogList.Clear();
    }

	/// <summary>
	/// Appends in order. The local index is only needed to fill the ref parameter.
	/// </summary>
	public void AddArrayToDialogLines(List<AudioClip> dialogList, AudioClip[] arrayOfClips)
	{
        int index = 0;
        AddArrayToDialogLinesRandomizeOption(dialogList, arrayOfClips, false, ref index);
	}

    /// <summary>
    /// Adds the clips to dialogList either in order or at random positions. When inserting at
    /// random, currentIndex is kept on the same clip for the caller.
    /// </summary>
    public void AddArrayToDialogLinesRandomizeOption(List<AudioClip> dialogList, AudioClip[] arrayOfClips, bool randomizeWhileAdding, ref int currentIndex)
    {
        int randomIndex;
        for (int i = 0; i < arrayOfClips.Length; i++)
        {
            if (randomizeWhileAdding)//inserting random instead of adding done in objective sets and pa calls
            {
                // The int Range leaves out its upper bound, so a clip is never inserted after the last one.
                randomIndex = RandomPP.Range(0, dialogList.Count);//randomize order while adding
                dialogList.Insert(randomIndex, arrayOfClips[i]);

                // Inserting before the caller's read position pushes the not-yet-read items
                // back by one. The index moves up so it still points at the same clip. For
                // example, with currentIndex 3, an insert at 1 makes it 4.
                if (randomIndex < currentIndex)
                {
                    currentIndex++;//bumping the random backwards index ahead since you inserted randomly
                }
            }
            else
            {
                dialogList.Add(arrayOfClips[i]);
            }
        }
    }

    /// <summary>
    /// Only an ongoing exchange (Spoke, TalkAgain or ConversationChoice) is reset to Returning;
    /// other states are kept.
    /// </summary>
    public void PlayerWentFarAway()
    {
        if( //if you left, reset conversation from "texting" stage
            mv_conversationState == eConversationState.Spoke ||
            mv_conversationState == eConversationState.TalkAgain ||
            mv_conversationState == eConversationState.ConversationChoice
            )
        {
            ChangeConversationState(eConversationState.Returning);

            //deal with chapter titles or endings that revolve around spending time with someone
            if (m_enemyCore.m_speicalNPCType == eSpecialNPCType.Alex)
            {
                if (!m_enemyCore.IsUnconsciousOrDead())
                {
                    if (!m_moralitySystem.HasDoneChapterTitle(eChapterTitles.AlexFollows))
                    {
                        m_moralitySystem.DoChapterTitle(eChapterTitles.AlexTalkedToAndLeft);
                        //spawn isaac rebecca
                        m_levelSpawnController.DoIsaacRebeccaOurList();
                    }
                }
            }
        }
    }

    public void AddMapMarkerForMe(bool bigMarker, bool randomizePosition)
    {
        // An NPC with no name enum gets no marker.
        if (m_npcNameEnum != NPCName.unset)
        {
            eMapMarkerSize markerSize = eMapMarkerSize.small;
            if (bigMarker)
            {
                markerSize = eMapMarkerSize.big;
            }
            bool added = m_hudManager.AddMapMarker(gameObject, m_strings.GetNPCNameString(m_npcNameEnum), m_hudManager.m_friendlyMarkerColor, mapMarkerSize: markerSize, randomizePosition: randomizePosition);
            // The player's friendly-marker count goes up only when the HUD reports that a marker
            // was added.
            if (added)
            {
                m_playerInventory.mv_friendlyMapMarkersAddedCount++;
            }
        }
    }

    public void ObjectiveAchieved()
    {
        m_achievementsManager.CharacterQuestComplete(m_npcNameEnum);
    }

	public bool CanBeTalkedToRightNow()
	{
		// Talking is blocked while the NPC is reacting to chaos, even when mv_canBeTalkedToNow is
		// true.
		return (!m_enemySight.mv_reactingToChaosNow && mv_canBeTalkedToNow);
	}

    public bool CanBeAttackedWhileTalking()
    {
        return m_canBeAttackedWhileTalking;
    }

	public void SetCanBeTalkedToNow(bool setting)
	{
		mv_canBeTalkedToNow = setting;
	}

	public void PlayerTalkTo()
	{
		if (CanBeTalkedToRightNow())
		{
			m_centralManager.StopNarrationVoice();
			mv_currentlyTalkingToPlayer = true;
			// Blocks a second start until StopTalking sets this again.
			SetCanBeTalkedToNow(false);

			// Special conversation mode is set for the Isaac and Rebecca NPC types; StopTalking
			// always clears it.
			if (m_enemyCore.m_speicalNPCType == eSpecialNPCType.Isaac || m_enemyCore.m_speicalNPCType == eSpecialNPCType.Rebecca)
			{
				m_playerCore.SetInSpecialConversation(true);
			}

			if( m_disablePlayerSeenWPAfterTalk)
			{
				m_enemyCore.mv_usePlayerSeenWaypoint = false;
			}

			// HasntTalked becomes FirstTime and also shows the chapter title and records the
			// meeting. FirstTime, Spoke and ConversationChoice become TalkAgain. Any other state
			// is left unchanged.
			switch (mv_conversationState)
			{
				case eConversationState.HasntTalked:
					ChangeConversationState(eConversationState.FirstTime);
                    if (m_doChapterTitle)
                    {
                        //do chapter title
                        m_moralitySystem.DoChapterTitle(m_chapterTitle);
                    }
                    m_achievementsManager.CharacterMet(m_npcNameEnum, m_enemyCore.m_speicalNPCType);

                    break;
				case eConversationState.FirstTime://you got interrupted first time and will open new face convo
				case eConversationState.Spoke:
				case eConversationState.ConversationChoice:
					ChangeConversationState(eConversationState.TalkAgain);
					break;

			}
            m_enemyCore.ReportTalkedTo();

            m_cameraMovement.PlayerConversationAutoZoom();

			// Starts the tree after the state change so that it sees the new conversation state.
			EnableVoice();

			if(m_enemyCore != null)
			{
				m_alarmSystem.ConversationStartHandlePADialog();
			}
				
			m_enemySight.SetPlayerInSight(true);
			// The AI tree is reset before the Conversation activity is started.
			m_enemyCore.ResetBehaviorTree();
			m_enemyCore.DoAIActivity(eAIActivity.Conversation, -1, true);
			m_hudManager.ShowConversationHead(m_myHeadSprite);

			AddMapMarkerForMe(false, false);


			// Meeting the NPC completes its meet objective when one is set.
			if (m_enemyCore.m_myMeetObjective != PPObjectives.unset)
			{
				m_playerInventory.SetSecondaryObjective(m_enemyCore.m_myMeetObjective, eSetObjectiveState.Completed);
			}
		}
    }


	/// <summary>
	/// Starts the voice without setting mv_currentlyTalkingToPlayer. Update's death and distance
	/// checks therefore don't apply, and StopTalking won't fire m_scriptOnStopTalking.
	/// </summary>
	public void TriggerDialog()
	{
		mv_stopWaypointTalking = false;
        m_hudManager.ShowConversationHead(m_myHeadSprite);
		m_centralManager.StopNarrationVoice();
		m_cameraMovement.PlayerConversationAutoZoom();
		EnableVoice();
    }

	public bool LinePlaying()
	{
		return mv_currentVoiceEndTime > m_clock.time;
	}

    public bool IsVoiceActive()
    {
        // Checks whether the tree component is active and enabled, not the mv_voiceRunning flag.
        return (m_conversationBT != null) && (m_conversationBT.isActiveAndEnabled);
    }

	/// <summary>
	/// Used when the player walks away: the camera zooms out and the behaviour resets, but the
	/// audio is not cut.
	/// </summary>
	public void StopTalkingNotDead()
	{
        m_cameraMovement.PlayerConversationEndAutoZoom();
        StopTalking( true ,false);//zoom out
	}

	public void StopTalking(bool resetBehavior = true, bool interruptAudio = true)
	{
        // The stop-talking script fires only when a player conversation was actually running.
        if (mv_currentlyTalkingToPlayer)
        {
            if (m_scriptOnStopTalking != null)
            {
                m_scriptOnStopTalking.RequestSetOffTrigger();
            }
        }
        
	    // Cleared only after the check above; clearing it first would keep the stop script from
	    // ever firing.
	    mv_currentlyTalkingToPlayer = false;

		m_playerCore.SetInSpecialConversation(false);

		// Lets PlayerTalkTo start a new conversation.
		SetCanBeTalkedToNow(true);

		DisableVoice();


		if (m_enemyCore != null)
		{
			// False keeps the line that is playing, as StopTalkingNotDead asks.
			if (interruptAudio)
			{
				m_enemyCore.StopDialog();
			}


			m_alarmSystem.ConversationEndHandlePADialog();

			// Resetting puts the NPC back on its default AI activity after the conversation.
			if (resetBehavior)
			{
				m_enemyCore.ResetBehaviorTree();
				m_enemyCore.DoDefaultAIActivity();
			}
		}

		m_hudManager.CloseConversationHead();
	}


	public void DisableVoice()
    {
        // With no tree, mv_voiceRunning is left unchanged.
        if (m_conversationBT)
        {
            m_conversationBT.DisableBehavior(true);
            mv_voiceRunning = false;
        }
    }

	public void EnableVoice()
    {
        if (m_conversationBT)
        {
            m_conversationBT.EnableBehavior();
            mv_voiceRunning = true;
        }
    }

    /// <summary>
    /// Sets the game-logic gate and then tries to enable; the debug flag and the off timer can
    /// still keep the voice off.
    /// </summary>
    public void GameLogicEnablePAVoice()
    {
        mv_gameLogicPAVoiceOn = true;
        EnablePAVoice();
    }

    /// <summary>
    /// Clears the game-logic gate, so later EnablePAVoice calls from the timer do nothing until
    /// GameLogicEnablePAVoice runs.
    /// </summary>
    public void GameLogicDisablePAVoice()
    {
        mv_gameLogicPAVoiceOn = false;
        DisablePAVoice();
    }

	public void EnablePAVoice()
	{
		// Needs all three: the debug PA flag, the game-logic gate, and no active off timer.
		if (m_debugCheats.m_PAVoiceOn && mv_gameLogicPAVoiceOn && !PAVoiceOffTimerActive())
			EnableVoice();
	}

	/// <summary>
	/// Leaves mv_gameLogicPAVoiceOn as it is, so a later EnablePAVoice can restart the voice.
	/// </summary>
	public void DisablePAVoice()
	{
		if (LinePlaying())
		{
			m_hudManager.ResetSubtitles();
		}
		m_alarmSystem.StopPAVoice();
		DisableVoice();
	}

	public void TurnOffPAObjectNearby()
	{
		// Only the first call in a quiet window cuts the voice. Later calls just refresh the
		// timestamp and so lengthen the window.
		if (mv_PAVoiceOffTime == -1)//if its -1, this is the first time turning off.
		{
            DisablePAVoice();

			// Still true after DisablePAVoice, because that call does not move the end time.
			if (LinePlaying())
			{
				// Moving the end time to now makes LinePlaying false from here on.
				mv_currentVoiceEndTime = m_clock.time;
				if (m_staticBurstClip != null)
				{
					m_alarmSystem.PlayPAVoice(m_staticBurstClip);
				}
			}
		}
		mv_PAVoiceOffTime = m_clock.time;

	}

	public bool PAVoiceOffTimerActive()//if its been less than the off delay since you were close enough to an enemy that they complain. Allow this to block specialists and alarm memos as well, so that they get skipped if another enemy is complaining right now about being close to something
	{
		// && binds tighter than ||, so carrying a body blocks the PA whatever the timer says. For
		// example, with a 3 s delay and an off time of 100, the timer is active until 103.
		return (mv_PAVoiceOffTime != -1 && m_clock.time - mv_PAVoiceOffTime <= m_delayPAVoiceOffObjectNearby || m_playerMovement.CarryingBodyBlocksPA());
	}

	void UpdatePAVoiceOffTimer()
	{
		// Once the delay has passed the timer is cleared and the voice re-enabled. While the final
		// apocalypse flag is True, the timestamp stays and nothing is re-enabled here.
		if (mv_PAVoiceOffTime != -1 && m_clock.time - mv_PAVoiceOffTime > m_delayPAVoiceOffObjectNearby && m_moralitySystem.mv_triggerFinalApocalypse != eLogicState.True)
		{
			mv_PAVoiceOffTime = -1;//turn it off
			EnablePAVoice();
		}
	}

    public bool HasTalkedToPlayer()
    {
        return (mv_conversationState != eConversationState.HasntTalked);
    }

    public void ResetConversationState()
    {
        ChangeConversationState(eConversationState.HasntTalked);
    }

    public void UpdateFollowingDialog()
    {
        // While-following lines play only for a conscious NPC that follows, is not paused, and is
        // not in a player conversation, once the scheduled time has passed.
        if (m_enemyCore != null)
        {
            if (!m_enemyCore.IsUnconsciousOrDead())
            {
                if (!m_playerCore.PlayerInConversation())
                {
                    if (mv_followPlayer && !mv_pauseFollowingPlayer)
                    {
                        if (m_clock.time > m_timeForNextRandomFollowDialog)
                        {
                            PlayFollowDialog(eFollowDialogType.WhileFollowing);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends and shuffles. An empty source leaves the list empty, so the matching clip getter
    /// returns null.
    /// </summary>
    void SetupFollowClipSet(List<AudioClip> currentList, AudioClip[] sourceClips)
    {
        if (sourceClips.Length > 0)
        {
            currentList.AddRange(sourceClips);
            RandomPP.ShuffleDialogLinesList(currentList);
        }
    }

    /// <summary>
    /// Takes the front clip. When the queue empties it is refilled and reshuffled, so every clip
    /// plays once before any repeats; for example, after the third of 3 clips, all 3 come back in a
    /// new order.
    /// </summary>
    AudioClip GetACurrentFollowClip(List<AudioClip> theList, AudioClip[] sourceClips)
    {
        AudioClip retVal = null;
        if (theList.Count>0)
        {
            retVal = theList[0];
            theList.RemoveAt(0);
            if (theList.Count == 0)
            {
                SetupFollowClipSet(theList, sourceClips);//add one back on for next time
            }
        }
        return retVal;
    }

    public void InitializeFollowDialog()
    {
        // Without a FollowDialogSet the queues stay null; PlayFollowDialog checks the same field
        // before using them.
        if (m_followDialog != null)
        {
            
            m_currentStartFollowClips = new List<AudioClip>();
            m_currentPauseFollowClips = new List<AudioClip>();
            m_currentWhileFollowingClips= new List<AudioClip> ();
            m_currentApocalypseFollowingClips= new List<AudioClip> ();

            SetupFollowClipSet(m_currentStartFollowClips, m_followDialog.m_startFollowClips);
            SetupFollowClipSet(m_currentPauseFollowClips, m_followDialog.m_pauseFollowClips);
            SetupFollowClipSet(m_currentWhileFollowingClips, m_followDialog.m_whileFollowingClips);
            SetupFollowClipSet(m_currentApocalypseFollowingClips, m_followDialog.m_whileFollowingApocalypseClips);
        }

    }

    public void PlayFollowDialog(eFollowDialogType whichToPlay)
    {
        if (m_followDialog != null)
        {
            AudioClip audioToPlay = null;
            // Default gap after the line; while-following lines during the final apocalypse
            // replace it with the apocalypse range.
            float delayUntilNext = RandomPP.Range(m_followDialog.m_intermitentDialogDelayMin, m_followDialog.m_intermitentDialogDelayMax);
            switch (whichToPlay)
            {
                case eFollowDialogType.StartFollow:
                    audioToPlay = GetACurrentFollowClip(m_currentStartFollowClips, m_followDialog.m_startFollowClips);
                    break;
                case eFollowDialogType.PauseFollow:
                    audioToPlay = GetACurrentFollowClip(m_currentPauseFollowClips, m_followDialog.m_pauseFollowClips);
                    break;
                case eFollowDialogType.WhileFollowing:
                        if (m_moralitySystem.mv_triggerFinalApocalypse == eLogicState.True)
                        {
                            audioToPlay = GetACurrentFollowClip(m_currentApocalypseFollowingClips, m_followDialog.m_whileFollowingApocalypseClips);
                            delayUntilNext = RandomPP.Range(m_followDialog.m_intermitentDialogApocalypseDelayMin, m_followDialog.m_intermitentDialogApocalypseDelayMax);
                        }
                        else
                        {
                            audioToPlay = GetACurrentFollowClip(m_currentWhileFollowingClips, m_followDialog.m_whileFollowingClips);
                        }
                    break;
            }
            // The next time is set only when a clip played. For example, a 4 s clip with a 20 s
            // gap gives now + 24. If no clip played the time stays put, and UpdateFollowingDialog
            // tries again each frame.
            if (audioToPlay != null)
            {
                m_enemyCore.PlayDialogOnMe(audioToPlay, 1);
                m_timeForNextRandomFollowDialog = m_clock.time + audioToPlay.length + delayUntilNext;
            }
        }
    }

    /// <summary>
    /// Editor-only arrows from the NPC to its linked level scripts.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (m_scriptOnStopTalking != null)
        {
            MyGizmoHelper.DrawLineArrow(transform.position, m_scriptOnStopTalking.transform.position);
        }
        if (m_scriptDialogTriggered != null)
        {
            MyGizmoHelper.DrawLineArrow(transform.position, m_scriptDialogTriggered.transform.position);
        }
    }

    public T GetSaveData<T>()
    {
        return Serializer.singleton.GetSerializedData<T>(CreateSaveData(), false);
    }

    protected VoiceManagerSaveData CreateSaveData()
    {
        // The argument order must match the VoiceManagerSaveData constructor. Special dialog
        // progress and follow-dialog timers are not included.
        VoiceManagerSaveData saveData = new VoiceManagerSaveData(mv_canBeTalkedToNow, mv_canReceiveObjectsNow, mv_canBeAskedToFollowPlayer,
             mv_followPlayer, mv_pauseFollowingPlayer, mv_desiredObjectState,
             mv_gunGiveState, mv_joinCultState,
              mv_currentDesiredObject, mv_stopWaypointTalking,
               mv_currentVoiceEndTime, mv_conversationState,
                mv_currentlyTalkingToPlayer, mv_voiceRunning,
                 mv_PAVoiceOffTime, mv_gameLogicPAVoiceOn, mv_convChoiceBankValid);



        return saveData;
    }

    public void RestoreFromSave<T>(T data)
    {
        VoiceManagerSaveData saveData = Serializer.singleton.GetDeserializedData<VoiceManagerSaveData, T>(data);

        // When saveData is null, the message is logged and the first field read below throws; the
        // catch logs that, and the fields stay as they were.
        if (saveData == null)
        {
            Debug.Log("EnemyCore.RestoreFromSave: Error, save data passed in cannot cast to EnemyCoreSaveData.  Cannot restore. ");
        }

        try
        {
            mv_canBeTalkedToNow = saveData.m_canBeTalkedToNow;
            mv_canReceiveObjectsNow = saveData.m_canReceiveObjectsNow;
            mv_canBeAskedToFollowPlayer = saveData.m_canBeAskedToFollowPlayer;
            mv_followPlayer = saveData.m_followPlayer;
            mv_pauseFollowingPlayer = saveData.m_pauseFollowingPlayer;
            mv_desiredObjectState = saveData.m_desiredObjectState;
            mv_gunGiveState = saveData.m_gunGiveState;
            mv_joinCultState = saveData.m_joinCultState;
            mv_currentDesiredObject = saveData.m_currentDesiredObject;
            mv_stopWaypointTalking = saveData.m_stopWaypointTalking;
            mv_currentVoiceEndTime = saveData.m_currentVoiceEndTime;
            mv_conversationState = saveData.m_conversationState;
            mv_currentlyTalkingToPlayer = saveData.m_currentlyTalkingToPlayer;
            // Update matches the tree to this restored flag on the next frame.
            mv_voiceRunning = saveData.m_voiceRunning;
            mv_PAVoiceOffTime = saveData.m_PAVoiceOfftime;
            mv_gameLogicPAVoiceOn = saveData.m_gameLogicPAVoiceOn;
            mv_convChoiceBankValid = saveData.m_convChoiceBankValid;
		}
        catch (System.NullReferenceException e)
        {
            Debug.Log("EnemyCore.RestoreFromSave: Error, tried to restore but some data was null. " + e.Message);
        }
    }

}

using UnityEngine;
using System.Collections.Generic; 
using BehaviorDesigner.Runtime.Tasks;
 
namespace BehaviorDesigner.Samples
{
	/// <summary>
	/// Plays a set of clips either on the PA or from this character, picking morality lines on
	/// first update and looping or ending when the list runs out.
	/// </summary>
	[TaskCategory("WN PA Voice")]
	[TaskDescription("Voice Over from PA Default Case")]
	public class BTPAVBasicPlayer : Action
	{
		// If player doesn't leave in X seconds, this behavior ends
		public float m_playerLifetime = -1;

		// Play dialog 
		public bool m_playOnPA = true;

			// Debug??
			private static bool	debugPAVNBasicPlayer = true;

		/// <summary>
		/// When false, the line list is shuffled after it is built and again each time it wraps
		/// round.
		/// </summary>
		public bool m_playDialogInOrder;
		public bool m_clearPreviousDialogLines = true;

		/// <summary>
		/// Ends after one line has played, once the next play time comes round.
		/// </summary>
		public bool m_playOneLineOnly; 

		public bool m_endWhenAllDialogPlayed;
		public bool m_changeConvStateWhenAllDialogPlayed;

		public bool m_triggerScriptOnStart;
		public bool m_triggerScriptOnEnd;

		public bool m_dontPausePADialog;

			public bool	m_includeSpecialDialogLines=false;

		// Dialog lines
		public AudioClip[] 	m_startDialog;
		public bool			m_delayBeforeFirstDialog=true;

		// CoreDialogLines 
		public bool 		m_useGlobalDialogLines=false;		// If true - all preachers share dialog - we don't spit out one then the next then the next (useful for randomDialog/trigger convos etc)
		public float		m_delayBtwnCoreDlgMin	= 	5.0f;
		public float		m_delayBtwnCoreDlgMax	= 	10.0f;
		public bool			m_avoidRepeatingLines		= 	false;
		// If true - I only want to add these lines to the global list once in the game so don't readd if already added??
		public bool			m_addDialogOnceOnly	= false;
		private bool 		m_dialogAlreadyAdded = false;
		/// <summary>
		/// Null until OnStart when global lines are used; OnAwake only creates a local list.
		/// </summary>
		List<AudioClip> 	mv_myDialogLinesInPlayOrder;
		public AudioClip[] 	m_coreDialog;
		public bool 		m_useDelayModifier=false;
		private bool 		m_playConcludingDialog = true;

		// Morality dialog lines
		public AudioClip[] 	m_lightMoralityDialog;
		public bool			m_triggerScriptLightEnd = false;

		public AudioClip[] 	m_darkMoralityDialog;
		public bool			m_triggerScriptDarkEnd = false;

		public AudioClip[] 	m_mixedMoralityDialog;
		public bool			m_triggerScriptMixedEnd = false;

		public AudioClip[]	m_isaacDarkRebeccaLightDialog;
		public AudioClip[] 	m_isaacLightRebeccaDarkDialog;
		public AudioClip[] 	m_isaacLightMoralityDialog;
		public AudioClip[] 	m_isaacDarkMoralityDialog;
		public AudioClip[] 	m_rebeccaLightMoralityDialog;
		public AudioClip[] 	m_rebeccaDarkMoralityDialog;

		public AudioClip[] 	m_concludingDialog;

			// Editor overrides
			[HideInInspector]
			public DebugCheats		m_debugCheats;
			[HideInInspector]
			public SavedSettings	m_savedSettings;
		
		// Controller
		private float 		m_playerLifetimeTimer;
		/// <summary>
		/// Clock time when the next line may start; zero means play at the next update.
		/// </summary>
		private float 		m_coreDialogPlaytime = 0f;


		/// <summary>
		/// -1 means the line list has not been built yet.
		/// </summary>
		private int						mv_localCurrentVoice=-1;	// Only used if not using global dialog
		private bool 					mv_allDialogPlayedWeShouldExit = false;

		private AlarmSystem				m_alarmSystem;
		private MoralitySystem			m_moralitySystem;


		private BTVoiceManager			m_voiceManager;

		private PPClock					m_clock;

		private PlayerCore 				m_playerCore;		// So player can skip a line of dialog (in cases where child dialog is significantly shorter than PA):
						
		private BTEnemyCore				m_enemyCore;
		
		public override void OnAwake()
			{
			m_alarmSystem = GetComponent<AlarmSystem>();
			
			GameObject centralSystems = GameObject.FindGameObjectWithTag ("CentralSystems");
			m_moralitySystem = centralSystems.GetComponent<MoralitySystem>();
			m_clock = centralSystems.GetComponent<PPClock>();
			
			m_enemyCore = GetComponent<BTEnemyCore>();	
			m_voiceManager = GetComponent<BTVoiceManager>(); 

			GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");
			m_playerCore = playerObject.GetComponent<PlayerCore>();

			mv_allDialogPlayedWeShouldExit = false;

			mv_localCurrentVoice = -1;
			if (!m_useGlobalDialogLines)
				{					
				mv_myDialogLinesInPlayOrder = new List<AudioClip>();
				}

			m_playConcludingDialog = true;
			}

		public override void OnStart()
			{
			// Taken in OnStart rather than OnAwake so the task reads the manager's list as it
			// stands each time it starts.
			if (m_useGlobalDialogLines)
				mv_myDialogLinesInPlayOrder = m_voiceManager.mv_globalDialogLinesInPlayOrder;
				
			GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
			m_debugCheats = 	gameController.GetComponent<DebugCheats>();
			m_savedSettings = 	gameController.GetComponent<SavedSettings>();

			// Resetting to -1 makes the first update rebuild the list from the current morality
			// state.
			if (m_clearPreviousDialogLines)
				SetCurrentVoice(-1);
					
			// PlayerLife
			if (m_playerLifetime != -1.0f)
				m_playerLifetimeTimer = m_playerLifetime + m_clock.time;
			else 
				m_playerLifetimeTimer = -1.0f;

			// Calculate how long to wait for if we're a specific dialog
			float delayModifier = 1.0f;
			if (m_useDelayModifier)
				delayModifier = m_voiceManager.GetDialogDelayModifier();

			// Play/Log the first dialog (if present)
			if (m_startDialog.Length > 0)
				{			
				AudioClip clipToPlay = m_startDialog[RandomPP.Range(0, m_startDialog.Length)];
				PlayVoice(clipToPlay, RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax)*delayModifier);			
				}
			else 
				{
				// Waits for any line already playing, e.g. a voice ending at 12 with the clock at
				// 10 starts counting from 12.
				m_coreDialogPlaytime = 	Mathf.Max(m_voiceManager.mv_currentVoiceEndTime, m_clock.time);

				if (m_delayBeforeFirstDialog)
					m_coreDialogPlaytime += RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax) * delayModifier;
				}

			TriggerStartingScripts();
			}
		
		// Using conversation box - choose a random set of dialog lines to use
		private void SetUpRandomVoices()
			{
			// Make dialog only added once:
			if (m_addDialogOnceOnly && m_dialogAlreadyAdded)
				return;
				
			// Set before the early work so a second call is blocked whenever add-once is on.
			m_dialogAlreadyAdded = true;
				
			// 	If an initial line is absent - init the Global List only once (to prevent overlapping clips)
			if (m_clearPreviousDialogLines)
				m_voiceManager.ClearDialogLines(mv_myDialogLinesInPlayOrder);				
			
				// Make sure files are added in the right order (important for morality lines etc):		
				m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_coreDialog);

				// Add in morality dialog:
				if (m_lightMoralityDialog != null && m_moralitySystem.BothPreachersLight())
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_lightMoralityDialog);
					
				// Each morality set is appended after the core lines, so in-order playback gives
				// core lines first, then group lines, then per-leader lines.
				if (m_darkMoralityDialog != null && m_moralitySystem.BothPreachersDark())
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_darkMoralityDialog);

				if (m_mixedMoralityDialog != null && m_moralitySystem.PreachersMixed())
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_mixedMoralityDialog);

				// Add special 2 person lines
				if (m_isaacDarkRebeccaLightDialog != null && m_moralitySystem.mv_moralityIsaac==ePreacherMorality.Dark && m_moralitySystem.mv_moralityRebecca==ePreacherMorality.Light)
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacDarkRebeccaLightDialog);

				if (m_isaacLightRebeccaDarkDialog != null && m_moralitySystem.mv_moralityIsaac==ePreacherMorality.Light && m_moralitySystem.mv_moralityRebecca==ePreacherMorality.Dark)
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacLightRebeccaDarkDialog);

				// Single-leader checks are independent of the pair checks above, so one state can
				// add both a pair set and a single set.
				if (m_isaacLightMoralityDialog != null && m_moralitySystem.mv_moralityIsaac==ePreacherMorality.Light)
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacLightMoralityDialog);
					
				if (m_isaacDarkMoralityDialog != null && m_moralitySystem.mv_moralityIsaac==ePreacherMorality.Dark)
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_isaacDarkMoralityDialog);

				if (m_rebeccaLightMoralityDialog != null && m_moralitySystem.mv_moralityRebecca==ePreacherMorality.Light)
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_rebeccaLightMoralityDialog);

				if (m_rebeccaDarkMoralityDialog != null && m_moralitySystem.mv_moralityRebecca==ePreacherMorality.Dark)
					m_voiceManager.AddArrayToDialogLines(mv_myDialogLinesInPlayOrder, m_rebeccaDarkMoralityDialog);
				
			if (!m_playDialogInOrder)
				RandomPP.ShuffleDialogLinesList(mv_myDialogLinesInPlayOrder);
			}
			
		/// <summary>
		/// Counts the configured arrays as well as the built list, so an unbuilt list still reports
		/// dialog to play; these arrays must be assigned, not null.
		/// </summary>
		bool HaveAnyDialogToPlay()
			{
			return mv_myDialogLinesInPlayOrder.Count > 0 || 
					m_coreDialog.Length > 0 ||
					m_lightMoralityDialog.Length > 0 || 
					m_darkMoralityDialog.Length > 0 ||
					m_mixedMoralityDialog.Length > 0 || 
					m_isaacDarkRebeccaLightDialog.Length > 0 ||
					m_isaacLightRebeccaDarkDialog.Length > 0 ||
					m_isaacLightMoralityDialog.Length > 0 || 
					m_isaacDarkMoralityDialog.Length > 0 ||
					m_rebeccaLightMoralityDialog.Length > 0 || 
					m_rebeccaDarkMoralityDialog.Length > 0;
			}

		int CurrentVoice()
			{			
			if (m_useGlobalDialogLines)		// else use local		                        
				return m_voiceManager.mv_currentVoiceIndex;

			return mv_localCurrentVoice;
			}
		
		// Avoid setting this directly if we can
		void SetCurrentVoice(int newIndex)
			{
			if (m_useGlobalDialogLines)
				{
					m_voiceManager.mv_currentVoiceIndex = newIndex;
					// Only skips when an index has been set and is in range; the loop stops at the
					// list end, leaving the index past the end so the next update wraps or exits.
					if (m_voiceManager.mv_currentVoiceIndex != -1 && m_playOnPA && m_avoidRepeatingLines && m_voiceManager.mv_currentVoiceIndex < mv_myDialogLinesInPlayOrder.Count)
						{
						// keep incrementing until we find a non-recently played line
						while (m_alarmSystem.mv_lineRecentlyPlayedList.Contains(
							mv_myDialogLinesInPlayOrder[m_voiceManager.mv_currentVoiceIndex].name))
						{
							Debug.Log ("Skipping recently played line! " +
							mv_myDialogLinesInPlayOrder[m_voiceManager.mv_currentVoiceIndex].name);
							
							++m_voiceManager.mv_currentVoiceIndex;
							//break the loop, else its gonna keep incrementing infinitely
							if(m_voiceManager.mv_currentVoiceIndex >= mv_myDialogLinesInPlayOrder.Count){
								break;
							}
						}
						}
				}
			else	// else use local          
				mv_localCurrentVoice = newIndex;
			}
			
		void IncrementCurrentVoice()
			{
			if (m_useGlobalDialogLines)		
				{
				int nextVoice = m_voiceManager.mv_currentVoiceIndex+1;
                SetCurrentVoice(nextVoice);
				}
            else	// else use local
                mv_localCurrentVoice += 1;
			}
			
		public override TaskStatus OnUpdate()
			{
			// Skipping only applies to lines spoken by the character, not the PA.
			if (!m_playOnPA)
				{
				// Skip dialog on demand
				if (m_playerCore.m_skipDialogPressed)
					{
					m_playerCore.ClearSkipDialogButtonPresses();
						
					// Zero makes the next line due at once.
					m_coreDialogPlaytime = 0.0f;
					m_voiceManager.mv_currentVoiceEndTime = m_clock.time;
					}
				}
			
			// We need vocal lines but don't have them yet - we'll set them up since they're based on the situation 
			// (isaac/rebecca moral status):
			if (HaveAnyDialogToPlay())
				{
				// Set up random voices any time we need to pick a new one 
				if (CurrentVoice() >= mv_myDialogLinesInPlayOrder.Count)
					{
					if (m_endWhenAllDialogPlayed || m_changeConvStateWhenAllDialogPlayed)
						mv_allDialogPlayedWeShouldExit = true;
					else
						{
						if (!m_playDialogInOrder)		// Shuffle list again?
							RandomPP.ShuffleDialogLinesList(mv_myDialogLinesInPlayOrder);

						SetCurrentVoice(0);
						}
					}
				else if (CurrentVoice() == -1)
					{
					SetUpRandomVoices();
					SetCurrentVoice(0);
					}						
				}


			// Which is shorter, the current voice length or the current time + the minimum gap between lines?
			if ((m_coreDialogPlaytime < m_clock.time && !DialogPaused()) || m_debugCheats.m_playNextDialogNow)
				{
				m_debugCheats.m_playNextDialogNow = false;

				// The lifetime ending stops the task without playing the concluding clip in OnEnd.
				if (m_playerLifetimeTimer != -1.0f && m_playerLifetimeTimer < m_clock.time)
					{
					// end if player exists play area?
					m_playConcludingDialog = false;
					TriggerConcludingScripts();
					return TaskStatus.Success;							
					}

				// The exit flag is checked before playing, so the last line gets its full length
				// plus delay before the task succeeds.
				if (m_playOneLineOnly)
					{
					if (mv_allDialogPlayedWeShouldExit)
						{
						m_playConcludingDialog = false;
						TriggerConcludingScripts();
						m_voiceManager.ChangeConversationState(eConversationState.Spoke);
						return TaskStatus.Success;
						}
					}
				else if (m_endWhenAllDialogPlayed || m_changeConvStateWhenAllDialogPlayed)
					{
					if (mv_allDialogPlayedWeShouldExit)
						{
						m_playConcludingDialog = false;

						TriggerConcludingScripts();
						m_voiceManager.ChangeConversationState(eConversationState.Spoke);
						return TaskStatus.Success;
						}
					}

				// How do these play balled up? add some delay
				float delayModifier = 1.0f;
				if (m_useDelayModifier)
					delayModifier = m_voiceManager.GetDialogDelayModifier();
					
				// A queued special line takes priority over the normal list; music waits until the
				// voice manager clears it to play.
				if (m_includeSpecialDialogLines && m_voiceManager.mv_specialLineOfDialog != null && (!m_voiceManager.mv_specialDialogIsMusic || m_voiceManager.mv_specialDialogMusicClearedToPlay))
					{
					float delayDuringNextVoice = RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax)*delayModifier;
					PlayVoice(m_voiceManager.mv_specialLineOfDialog, delayDuringNextVoice, true, m_voiceManager.mv_specialLineOfDialogTags, m_voiceManager.mv_specialDialogIsMusic);
					
					m_voiceManager.SpecialLineOfDialogPlayed();
					}
				else if (mv_myDialogLinesInPlayOrder.Count > 0 && CurrentVoice() < mv_myDialogLinesInPlayOrder.Count)
					{
					float delayDuringNextVoice = RandomPP.Range(m_delayBtwnCoreDlgMin, m_delayBtwnCoreDlgMax)*delayModifier;

						// debugging lines?
						if (debugPAVNBasicPlayer && !m_playOnPA)
							{
							Debug.Log("---------------------------  Line count " + mv_myDialogLinesInPlayOrder.Count + " current line " + CurrentVoice()); 
							for (int i=0; i<mv_myDialogLinesInPlayOrder.Count; ++i)
								{
								Debug.Log ("Line" + i + " " + mv_myDialogLinesInPlayOrder[i].name);
								}
							}
						
					// Reads the index before incrementing; an index that repeat avoidance left past
					// the end waits for the wrap at the top of the next update.
					PlayVoice(mv_myDialogLinesInPlayOrder[CurrentVoice()], delayDuringNextVoice);
					
					// Increment our line:
					IncrementCurrentVoice();							

					// Should we exit? we played the only line we need to
					if (m_playOneLineOnly)
						mv_allDialogPlayedWeShouldExit = true;
					}
				}
				
			return TaskStatus.Running;
			}

		/// <summary>
		/// Check if alarm dialog is paused (or this doesn't need to check that)
		/// </summary>
		bool DialogPaused()
			{
			return m_playOnPA && !m_dontPausePADialog && m_alarmSystem.PADialogPaused();
			}

		// Triggering dialog and/or scripts
		private void TriggerStartingScripts()
			{
			if (m_triggerScriptOnStart && m_voiceManager.m_scriptDialogTriggered != null)
				{
				m_voiceManager.m_scriptDialogTriggered.RequestSetOffTrigger();
				}
			}
			
		private void TriggerConcludingScripts()
			{
			bool bothPreachersDark = m_moralitySystem.BothPreachersDark();
			bool bothPreachersLight = m_moralitySystem.BothPreachersLight();
			bool preachersMixed = m_moralitySystem.PreachersMixed();

			// Any one matching end flag fires the trigger, and it fires at most once per call.
			if (m_triggerScriptOnEnd 
				|| (m_triggerScriptDarkEnd && bothPreachersDark) 
				|| (m_triggerScriptLightEnd && bothPreachersLight) 
				|| (m_triggerScriptMixedEnd && preachersMixed)
				)
				{
				if (m_voiceManager.m_scriptDialogTriggered != null)
					{
					m_voiceManager.m_scriptDialogTriggered.RequestSetOffTrigger();
					}
				}
			}
		
		/// <summary>
		/// Records when this clip ends and schedules the next line after it plus the delay, e.g. a
		/// 4 second clip at time 20 with a 6 second delay gives 30.
		/// </summary>
		private void PlayVoice(AudioClip clipToPlay, float delayUntilNextVoice, bool isSpecialLine = false, string[] clipToPlayTags=null, bool isMusic=false)
			{
			if (m_playOnPA)
				{
				bool shouldAvoidRepeatingLines = m_avoidRepeatingLines && !isSpecialLine;
				m_alarmSystem.PlayPAVoice(clipToPlay, clipToPlayTags, isMusic, shouldAvoidRepeatingLines);
				}
			else // Talk from direct sound source instead of PA
				PlayHumanVoice(clipToPlay, delayUntilNextVoice);
			
			// Store playtime:
			m_voiceManager.mv_currentVoiceEndTime = m_clock.time + clipToPlay.length;
			
			// Store playtime:
			m_coreDialogPlaytime = m_voiceManager.mv_currentVoiceEndTime + delayUntilNextVoice;
			}	
			
		private void PlayHumanVoice(AudioClip clipToPlay, float delayUntilNextVoice)
			{
			//PLAY VOICE HERE
			if (clipToPlay != null)
				{
				if (m_enemyCore != null)
					m_enemyCore.PlayDialogOnMe(clipToPlay, 1.0f);
				else
					Debug.LogError("Enemy core is null????");
				}
			}
			
		public override void OnEnd()
			{
			// Skipped whenever the task ended by lifetime or by running out of lines, since those
			// paths clear the flag.
			if (m_playConcludingDialog == true && m_concludingDialog.Length > 0)
				{
				AudioClip clipToPlay = m_concludingDialog[RandomPP.Range(0, m_concludingDialog.Length)];
				PlayVoice(clipToPlay, 0.0f);
				}			
			}

		public override void OnReset() {}
		}
	}

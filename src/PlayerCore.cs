using UnityEngine;

/// <summary>
/// The player's shared state: conversation modes, the skip-dialog press, the busy action and hiding
/// that PlayerMovement plays out, aiming helpers and sounds played from the player.
/// </summary>
public class PlayerCore : MonoBehaviour
{
	public float m_reticleOrbitRadius = 8f;		// How far from the player the aim reticle may sit

	[HideInInspector]
	public bool m_skipDialogPressed = false;	// Skip pressed this frame; a dialog player that uses it clears it

	// Busy: an action with its own animation. A start time of 0 means not busy; PlayerMovement sets
	// it back to 0 once the animation has played.
	[HideInInspector]
	public float mv_busyStartTime = 0f;
	[HideInInspector]
	public float mv_busyAnimDelay = 0f;					// Time after the start before the animation bool is raised
	[HideInInspector]
	public int mv_busyPlayerAnimationBool = -1;			// Animator bool to raise, -1 once raised
	[HideInInspector]
	public bool mv_busyDoTargetRotation = false;
	[HideInInspector]
	public Vector3 mv_busyTargetRotation;				// Direction to turn toward
	[HideInInspector]
	public bool mv_busyDoTargetPositionFixed = false;
	[HideInInspector]
	public bool mv_busyDoTargetPositionUpdating = false;
	[HideInInspector]
	public Vector3 mv_busyTargetPositionToStand;
	[HideInInspector]
	public Transform mv_busyTarget = null;				// For an updating position: what the player stands by
	[HideInInspector]
	public Vector3 mv_busyTargetStandOffset;			// Where to stand, in the busy target's space

	[HideInInspector]
	public GameObject mv_hideObject = null;				// Closet or trunk the player is hiding in
	[HideInInspector]
	public eHidingState mv_hidingState = eHidingState.NotHiding;

	[HideInInspector]
	public int mv_currentAimingBool;					// Animator bool raised while aiming a gun
	[HideInInspector]
	public float mv_thrownDistractionTimer = 0f;		// No new throw is started before this game time

	private bool mv_conversationInputMode = false;
	private bool mv_inSpecialConversation = false;

	private AudioClip mv_delayedClip = null;
	private float mv_delayedClipTime = 0f;
	private float mv_delayedClipVolume = 1f;
	private int mv_delayedClipPriority = 128;

	private PPClock m_clock;
	private GameInput m_gameInput;
	private AudioSource m_audioSource;
	private TobiiManager m_tobiiManager;
	private Camera m_cameraMain;
	private CameraMovement m_cameraMovement;

	void Awake()
	{
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		m_clock = centralSystems.GetComponent<PPClock>();
		m_tobiiManager = centralSystems.GetComponent<TobiiManager>();
		m_cameraMain = Camera.main;
		m_cameraMovement = m_cameraMain.GetComponent<CameraMovement>();
		m_gameInput = GameInput.GetGameInput();
		m_audioSource = GetComponent<AudioSource>();
		mv_currentAimingBool = Animator.StringToHash("Aiming");
	}

	void Update()
	{
		m_skipDialogPressed = m_gameInput.m_actionSet.skipDialog.WasPressed;

		if ((mv_delayedClip != null) && (m_clock.time >= mv_delayedClipTime))
		{
			PlayAudioClipOnMe(mv_delayedClip, mv_delayedClipVolume, mv_delayedClipPriority);
			mv_delayedClip = null;
		}
	}

	public void SetConversationInputMode(bool inputMode)
	{
		mv_conversationInputMode = inputMode;
	}

	public bool CurrentlyDoingConversationInput()
	{
		return mv_conversationInputMode;
	}

	public void SetInSpecialConversation(bool inSpecialConversation)
	{
		mv_inSpecialConversation = inSpecialConversation;
	}

	public bool PlayerInConversation()
	{
		return (mv_conversationInputMode || mv_inSpecialConversation);
	}

	public void ClearSkipDialogButtonPresses()
	{
		m_skipDialogPressed = false;
	}

	public bool PlayerIsBusy()
	{
		return (mv_busyStartTime != 0f);
	}

	public Vector3 GetBusyTargetPositionToStand()
	{
		return (mv_busyTarget.position + mv_busyTarget.rotation * mv_busyTargetStandOffset);
	}

	public void CompleteHide()
	{
		mv_hidingState = eHidingState.Hidden;
	}

	public void CompleteUnhide()
	{
		mv_hidingState = eHidingState.NotHiding;
		mv_hideObject = null;
	}

	/// <summary>
	/// Unit vector from the player's shoulder height toward the aim point (or the shooting aim point).
	/// </summary>
	public Vector3 GetTowardAimPosition(bool useShootingAimPosition)
	{
		Vector3 aimPosition = useShootingAimPosition ? m_gameInput.m_analogAimPosShooting : m_gameInput.m_analogAimPos;
		Vector3 towardAim = aimPosition - (transform.position + transform.up * 1.5f);
		return towardAim.normalized;
	}

	/// <summary>
	/// What a shot from shoulder height toward the point under the player's gaze would hit within
	/// maxDistance; with no hit, shotPosition is the end of that line and the answer is null.
	/// </summary>
	public GameObject ShotImpactObject(out Vector3 shotPosition, float maxDistance)
	{
		Vector3 origin = transform.position + transform.up * 1.5f;
		// The gaze is projected like the mouse cursor: at the camera's distance, then at shoulder height.
		Vector3 gazePosInWorld = m_tobiiManager.GetGazePointScreen();
		gazePosInWorld.z = m_cameraMovement.m_relCameraPosMag;
		gazePosInWorld = m_cameraMain.ScreenToWorldPoint(gazePosInWorld);
		gazePosInWorld.y = origin.y;
		Vector3 towardGaze = (gazePosInWorld - origin).normalized;
		RaycastHit rcHit;
		if (Physics.Raycast(origin, towardGaze, out rcHit, maxDistance))
		{
			shotPosition = rcHit.point;
			return rcHit.collider.gameObject;
		}
		shotPosition = origin + towardGaze * maxDistance;
		return null;
	}

	public void PlayAudioClipOnMe(AudioClip clip, float volume, int priority)
	{
		m_audioSource.priority = priority;
		m_audioSource.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Plays the clip once the delay has passed in game time. A later call replaces a clip still waiting.
	/// </summary>
	public void PlayAudioClipOnMeDelayed(AudioClip clip, float delay, float volume, int priority)
	{
		mv_delayedClip = clip;
		mv_delayedClipTime = m_clock.time + delay;
		mv_delayedClipVolume = volume;
		mv_delayedClipPriority = priority;
	}
}

using UnityEngine;
using System.Linq;

public class PlayerMovement : MonoBehaviour, ISaveDataContainer {

	public float m_turnSmoothing = 15f;							// Removed the const keyword so that it can be interpolated at runtime
	public float m_turnSmoothingControllerAiming = 4f;			// When controller is aiming, turn at a different speed
	public float m_turnSmoothingControllerAimingMax = 10f;		// After holding a controller direction for a while, the turn speed can tween up to this speed
	public float m_turnSmoothingControllerTimeToStartLerp = 1f; // After holding a direction for this amount of time, the player will start turning faster
	public float m_turnSmoothingControllerTimeToMax = 0.3f;		// While holding a direction current rotating speed can grow to max within this amount of time
	public float m_speedAccelerateDampTime = 0.1f;
	public float m_speedDecelerateDampTime = 0.1f;
	public float m_movementSpeed = 5.5f;
	public float m_runSpeed = 5.5f;
	public float m_slideToPositionDuration = 0.1f;
	public float m_keyInputVelocity = 5f;				// In order to turn on kinect input, set this to 10
	public float m_keyInputDeVelocity = 6f;
	public GameObject m_carriedBodyPropPrefab = null;	// Prefab of the body that the player carries on his back.
	public HumanBodyBones m_carriedBodyJoint = HumanBodyBones.Hips;	// joint on the player to attach the carried body to
	public float m_carriedBodyUpOffset = 0f;
	public float m_carriedBodyForwardOffset = 0.4f;
	public float m_carriedBodyRightOffset = 0.2f;
	public AudioClip m_pickupBodySound = null;
	public AudioClip m_dropBodySound = null;
	public float m_dropBodySoundDelay = 0f;
	
	private Rigidbody m_rigidBody;				// Reference to the player's rigidbody.
	private Animator m_animator;                  // Reference to the animator component.
	private HashIDs m_hash;                       // Reference to the HashIDs script.
	private PPClock m_clock = null;
	private PlayerCore m_playerCore = null;
	private PlayerInventory m_playerInventory = null;
	private PlayerHealth m_playerHealth = null;
	private CameraMovement m_theCamera = null;
	private GameInput m_gameInput = null;
	private HUDManager m_hudManager = null;
	private TutorialTextRemindersManager m_tutorialTextReminders = null;
	private TobiiManager m_tobiiManager = null;
	private DebugCheats m_debugCheats = null;
	private SavedSettings m_savedSettings = null;
	private Camera m_cameraMain = null;
	private float m_horizontalKeyboardLastTick = 0f;
	private float m_verticalKeyboardLastTick = 0f;
	private static bool lookingMoveTest = true; // If Not looking at you, should I move?
	private static float m_myDeadZone = 0.04f; // Deadzone for player's movement

	private BTVoiceManager m_PAVoiceManager = null;
	private BTEnemyCore mv_carryingEnemyAI = null;		// if not null, it points to the enemy script of the body being carried by the player.  Note that the body is not spawned
	private bool mv_carryingEnemyAIBlocksPA = false;	// Is the body being carried within range to block p_a height readings?  If so, turn off height readings on player carry.
	private GameObject mv_carriedBodyProp = null;		// The carried body instance

	[HideInInspector] public bool mv_showSightCones = false;	// State of the vision mode animator bool

	// Tutorial trackers
	private float mv_aimModeTime = 0f;	// -1 for disabled, 0f for haven't used, otherwise game time entered aim mode
	private float mv_sprintTime = 0f;	// -1 for disabled, 0f for haven't used, otherwise game time entered sprint mode
	private float mv_sightConesTime = 0f;	// -1 for disabled, 0f for haven't used, otherwise game time entered sprint mode

	private int m_groundObjectsMask = 0;	// For determining where the player's aim position is if using the mouse

	[HideInInspector] public bool m_movedLastTick = false;	// Did the player have a move input this tick

	private bool m_lastMoveInputController = false;	// Last successful input was controller, false if last move input was mouse/keyboard
	private float m_timeActivelyAiming = 0f;	// If the player is actively aiming with the right stick, how long have they been (once this exceeds a time, the controller turns faster)

	void Awake()
	{
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		m_clock = centralSystems.GetComponent<PPClock>();
		m_hash = centralSystems.GetComponent<HashIDs>();
		m_PAVoiceManager = centralSystems.GetComponent<BTVoiceManager>();
		m_tutorialTextReminders = TutorialTextRemindersManager.GetTutorialTextReminderManager();

		m_rigidBody = GetComponent<Rigidbody>();
		m_playerCore = GetComponent<PlayerCore>();
		m_playerInventory = GetComponent<PlayerInventory>();
		m_playerHealth = GetComponent<PlayerHealth>();

		mv_carryingEnemyAI = null;
		mv_carryingEnemyAIBlocksPA = false;
		m_cameraMain = Camera.main;
		m_theCamera = m_cameraMain.gameObject.GetComponent<CameraMovement>();

		m_gameInput = GameInput.GetGameInput();
		m_hudManager = HUDManager.GetHudManager();
		m_groundObjectsMask = LayerMask.GetMask((new string[] {"Building", "Terrain", "Water"}));
		m_tobiiManager = centralSystems.GetComponent<TobiiManager>();
	}


	void Start()
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		m_debugCheats = gameController.GetComponent<DebugCheats>();

		// It's Supposed to be attached to me somewhere
		m_animator = PlayerCharSetup.GetAnimator(gameObject);

		m_savedSettings = gameController.GetComponent<SavedSettings>();

		m_animator.SetLayerWeight(1, 1f);
		m_animator.SetLayerWeight(2, 1f);
	}

	private float m_rockPressedTime = -1f;

	void SetMouseAimPosition()
	{
		Vector3 mousePosInWorld = Input.mousePosition;
		// Screen depth is the camera's offset length, so the cursor is projected at that distance
		// from the camera.
		mousePosInWorld.z = m_theCamera.m_relCameraPosMag;
		mousePosInWorld = m_cameraMain.ScreenToWorldPoint(mousePosInWorld);
		m_gameInput.m_analogAimPos.x = mousePosInWorld.x;
		m_gameInput.m_analogAimPos.z = mousePosInWorld.z;
		// Aim height is fixed at 1.5 above the player's feet, whatever the cursor's world height.
		m_gameInput.m_analogAimPos.y = (transform.position + Vector3.up * 1.5f).y;
		m_gameInput.m_analogAimPosShooting = m_gameInput.m_analogAimPos;
		m_gameInput.m_analogAimPosShooting.y = 2f; // THIS CAUSES BULLETS TO GO UNDER THE MOUSE POSITION, NOT TO IT
		RaycastHit rcHit;
		// Casts 10 units down from y=2 onto buildings, terrain and water; the shot target sits 1.5
		// above the hit, capped at 2. With no hit, y stays at 2.
		if (Physics.Raycast (m_gameInput.m_analogAimPosShooting, Vector3.down, out rcHit, 10f, m_groundObjectsMask))
		{
			m_gameInput.m_analogAimPosShooting.y = Mathf.Min (2f, rcHit.point.y + 1.5f);
		}
	}

	private void ResetControllerAiming()
	{
		// Nothing special to do, but it's here if we need it.
	}
	void SetControllerAimPosition()
	{
		// Cache the mouse axes, which we'll use for aiming.
		float aimHorizontal = m_gameInput.m_actionSet.moveCamera.Vector.x;
		float aimVertical = -m_gameInput.m_actionSet.moveCamera.Vector.y; //invert the axis because the forward direction (on the joystick) is negitive.
		
		float orbitRadius = 8f;
		Vector2 unsmoothedPosition;
		// Stick deflection maps onto a circle of radius 8 around the player; a centred stick puts
		// the aim target on the player.
		unsmoothedPosition.x = transform.position.x + aimHorizontal * orbitRadius;
		unsmoothedPosition.y = transform.position.z + aimVertical * orbitRadius;

		// smooth:
		Vector2 currentPosition;
		currentPosition.x = m_gameInput.m_analogAimPos.x;
		currentPosition.y = m_gameInput.m_analogAimPos.z;

		Vector2 diff = (unsmoothedPosition - currentPosition);
		float diffMag = diff.magnitude;
		// Gaps of 0.1 or less snap straight to the stick target.
		if (diffMag > 0.1f)
		{
			float speed = 16f;
			// The step is speed divided by distance, so the aim point moves at about 16 units/s
			// whatever the gap. Example: a gap of 4 at 0.02 s gives t = 0.08, a move of 0.32.
			float smoothStep = Mathf.Min (1f, speed / (diffMag) * m_clock.deltaTime);
			unsmoothedPosition = new Vector2 (	Mathf.Lerp(currentPosition.x, unsmoothedPosition.x, smoothStep), 
			                                  	Mathf.Lerp(currentPosition.y, unsmoothedPosition.y, smoothStep));
		}

		m_gameInput.m_analogAimPos.x = unsmoothedPosition.x;
		m_gameInput.m_analogAimPos.y = (transform.position + Vector3.up * 1.5f).y;
		m_gameInput.m_analogAimPos.z = unsmoothedPosition.y;
	}


	public void CleanUpGunUse() {
		// End any aiming and cleanup, doesn't matter if we're not aiming when this method is called.
		m_gameInput.m_aimModeGun = false;
		m_gameInput.m_aimModeNonGun = false;
		m_animator.SetBool(m_playerCore.mv_currentAimingBool, false); 
		if (m_playerInventory.mv_myGun!=null) {
			m_playerInventory.mv_myGun.DeactiviateShotEffects(); // The shot particle effect will continue until the timer is done if we don't do this, so turn it off.
		}
	}
	
	void OnAnimatorIK(int layerIndex) {
		
		if (m_gameInput.m_aimModeGun && (m_playerInventory.mv_myGun!=null)) {
			
			Vector3 towardTargetVector = m_playerCore.GetTowardAimPosition(false);
			
			if (m_playerInventory.HasPistol() || m_playerInventory.HasPoisonDart()) {
				float aimWeight = m_animator.GetFloat(m_hash.aimWeightFloat); 
				Vector3 ikPos = transform.position + towardTargetVector + transform.up * 1.5f;
				m_animator.SetIKPosition(AvatarIKGoal.RightHand, ikPos); 
				m_animator.SetIKPositionWeight(AvatarIKGoal.RightHand, aimWeight);
			}
			else {
				// rifle test
				Vector3 lookPos = m_playerInventory.mv_myGun.GetShootOrigin() + (towardTargetVector * 3f) + transform.up * -0.5f;
				m_animator.SetLookAtWeight(1f, 1f, 0.9f, 0f, 1f);
				m_animator.SetLookAtPosition(lookPos);
			}
		}
	}
	
	bool CurrentlyMoveTowardMouse() {
		return m_gameInput.m_actionSet.movePlayerTowardMouse.IsPressed;
	}

	private Vector2 DeadZoneVector(Vector2 rawInput)
	{
		if (rawInput.magnitude < m_myDeadZone)
		{
			return new Vector2(0f,0f);
		}
		else
		{
			return rawInput;
		}
	}
	
	void FixedUpdate()
	{
		// Cache the axes.
		if (m_theCamera.mv_detachedCamera) { // Player can't move
			return;
		}
		Vector2 playerStickVector = DeadZoneVector(m_gameInput.m_actionSet.movePlayerStick.Vector);
		float horizontal = playerStickVector.x;
		float vertical = - playerStickVector.y;
		bool verticalModified = false;
		// Keyboard and mouse are read only when the stick is inside its dead zone, so any stick
		// input overrides keys.
		if ((horizontal == 0.0f)&&(vertical == 0.0f)) {
			if (m_savedSettings.m_orientToMouseMovementTankOn) {
				float vert = 0f;
				if (CurrentlyMoveTowardMouse ()) {
					vert = 1f;
					m_lastMoveInputController = false;
				} else if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed && m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
					vert = 0f;
					m_lastMoveInputController = false;
				}
				else if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed) {
					vert = 1f;
					m_lastMoveInputController = false;
				}
				else if (m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
					// Only a backward key in tank mode flags the move as backward, which switches
					// it to the direct-translation path.
					vert = -1f;
					verticalModified = true;
					m_lastMoveInputController = false;
				}
				float horz = 0f;
				// In tank mode, left and right keys strafe only while aiming; otherwise they do
				// nothing.
				if (m_gameInput.InAnyAimMode ()) {
					if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed && m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
						horz = 0f;
						m_lastMoveInputController = false;
					}
					else if (m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
						horz = 1f;
						m_lastMoveInputController = false;
					}
					else if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed) {
						horz = -1f;
						m_lastMoveInputController = false;
					}
				}
				Vector2 forwardVect;
				forwardVect.x = transform.forward.x;
				forwardVect.y = transform.forward.z;
				// Tank input is expressed relative to the player's facing: up/down scale forward,
				// left/right scale right.
				forwardVect *= vert;
				
				Vector2 rightVect;
				rightVect.x = transform.right.x;
				rightVect.y = transform.right.z;
				rightVect *= horz;

				horizontal = forwardVect.x + rightVect.x;
				vertical = forwardVect.y + rightVect.y;
			}
			else if (m_savedSettings.m_orientToMouseMovementOn && CurrentlyMoveTowardMouse ()) {
				Vector2 forwardVect;
				forwardVect.x = transform.forward.x;
				forwardVect.y = transform.forward.z;
				forwardVect *= 1f;
				
				Vector2 rightVect;
				rightVect.x = transform.right.x;
				rightVect.y = transform.right.z;
				rightVect *= 0f;
				
				horizontal = forwardVect.x + rightVect.x;
				vertical = forwardVect.y + rightVect.y;
				m_lastMoveInputController = false;
			}
			else { // else basic keyboard.
				if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed && m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
					m_horizontalKeyboardLastTick = 0f;
				}
				else if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed) {
					// With a vertical key held too, horizontal ramps by velocity*dt per tick
					// toward ±1 and eases into a diagonal. A lone key snaps to ±1.
					if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed || m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
						m_horizontalKeyboardLastTick = m_horizontalKeyboardLastTick - (m_clock.fixedDeltaTime * m_keyInputVelocity);
					}
					else {
						m_horizontalKeyboardLastTick = -1f;
					}
				}
				else if (m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
					if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed || m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
						m_horizontalKeyboardLastTick = m_horizontalKeyboardLastTick + (m_clock.fixedDeltaTime * m_keyInputVelocity);
					}
					else {
						m_horizontalKeyboardLastTick = 1f;
					}
				}
				else if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed || m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
					// When only the other axis is held, this axis decays toward 0 at the
					// de-velocity rate without crossing 0.
					if (m_horizontalKeyboardLastTick>0f) {
						m_horizontalKeyboardLastTick = Mathf.Max (0f, m_horizontalKeyboardLastTick - (m_clock.fixedDeltaTime * m_keyInputDeVelocity));
					}
					else if (m_horizontalKeyboardLastTick<0f) {
						m_horizontalKeyboardLastTick = Mathf.Min (0f, m_horizontalKeyboardLastTick + (m_clock.fixedDeltaTime * m_keyInputDeVelocity));
					}
				}
				else {
					m_horizontalKeyboardLastTick = 0f;
				}
				
				if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed && m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
					m_verticalKeyboardLastTick = 0f;
				}
				else if (m_gameInput.m_actionSet.movePlayerUpKey.IsPressed) {
					if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed || m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
						m_verticalKeyboardLastTick = m_verticalKeyboardLastTick + (m_clock.fixedDeltaTime * m_keyInputVelocity);
					}
					else {
						m_verticalKeyboardLastTick = 1f;
					}
				}
				else if (m_gameInput.m_actionSet.movePlayerDownKey.IsPressed) {
					if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed || m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
						m_verticalKeyboardLastTick = m_verticalKeyboardLastTick - (m_clock.fixedDeltaTime * m_keyInputVelocity);
					}
					else {
						m_verticalKeyboardLastTick = -1f;
					}
				}
				else if (m_gameInput.m_actionSet.movePlayerLeftKey.IsPressed || m_gameInput.m_actionSet.movePlayerRightKey.IsPressed) {
					if (m_verticalKeyboardLastTick>0f) {
						m_verticalKeyboardLastTick = Mathf.Max (0f, m_verticalKeyboardLastTick - (m_clock.fixedDeltaTime * m_keyInputDeVelocity));
					}
					else if (m_verticalKeyboardLastTick<0f) {
						m_verticalKeyboardLastTick = Mathf.Min (0f, m_verticalKeyboardLastTick + (m_clock.fixedDeltaTime * m_keyInputDeVelocity));
					}				}
				else {
					m_verticalKeyboardLastTick = 0f;
				}
				// clamp and do the deal
				m_horizontalKeyboardLastTick = Mathf.Clamp(m_horizontalKeyboardLastTick, -1f, 1f);
				m_verticalKeyboardLastTick = Mathf.Clamp(m_verticalKeyboardLastTick, -1f, 1f);
				horizontal = m_horizontalKeyboardLastTick;
				vertical = m_verticalKeyboardLastTick;
			}  
		}
		else if (!m_lastMoveInputController) {
			m_lastMoveInputController = true;
		}
		
		if ( (horizontal != 0) || (vertical != 0)) {
			m_movedLastTick = true;
		}
		else {
			m_movedLastTick = false;
		}
		
		// If player is doing vision mode
		bool looking = false;
		// Vision mode stays off for 0.3 s after the inventory closes, and during conversation
		// input or trunk text.
		if ((m_clock.time - m_hudManager.mv_inventoryLastActive > 0.3f) &&  // Disable vision mode when you just shut a menu
				(!m_playerCore.CurrentlyDoingConversationInput()) && // Not look while entering a conversation
				(!m_hudManager.IsTrunkTextVisible()) && // Not look while reading a trunk
				(m_gameInput.m_actionSet.visionMode.IsPressed)) { // Not look if not enabled
			mv_showSightCones = true;
			// You cannot move while in the Force Vision Mode
			if (!lookingMoveTest) { horizontal=0; vertical=0; }
			looking = true;
			// Tutorial timers use -1 for done, 0 for idle, otherwise a start time; the hint fires
			// after continuous use past the threshold, and stopping resets to 0.
			if (mv_sightConesTime != -1f) {
				if (mv_sightConesTime == 0f) {
					mv_sightConesTime = m_clock.time;
				}
				else if (m_clock.time - mv_sightConesTime > m_tutorialTextReminders.m_tutorialSightConeTime) {
					m_tutorialTextReminders.PlayerHasUsedSightCones();
					mv_sightConesTime = -1f;
				}
			}
		} else {
			if (mv_sightConesTime != -1f) {
				mv_sightConesTime = 0f; // Reset this without a trigger
			}
			mv_showSightCones = false;
		}

		// Will clear out the targetDistraction value so that the player doesn't become permanently selecting it.
		bool rockPressStarted = false;
		// A new rock press is timed only once the distraction timer has run out.
		if (m_playerCore.mv_thrownDistractionTimer < m_clock.time)
		{
			if (m_gameInput.m_actionSet.throwRockKeyboard.IsPressed || m_gameInput.m_actionSet.throwRockController.IsPressed) {
				if (m_rockPressedTime==-1f)
				{
					m_rockPressedTime = m_clock.time;
					rockPressStarted = true;
				}
				
			}
		}
		// The press time is cleared on release or when neither throw input is held, but not on the
		// tick the press began, so a press and release on one tick does not erase the new
		// timestamp.
		if (!rockPressStarted && (m_gameInput.m_actionSet.throwRockKeyboard.WasReleased || m_gameInput.m_actionSet.throwRockController.WasReleased || (!m_gameInput.m_actionSet.throwRockKeyboard.IsPressed && !m_gameInput.m_actionSet.throwRockController.IsPressed)) ) {
			m_rockPressedTime = -1f;
		}

		bool holdingRockThrow = false;
		// A throw input counts as a held aim only after 0.15 s, so a quick tap does not enter aim
		// mode. -1 means no press is being timed.
		if ((m_rockPressedTime!=-1f)&&(m_clock.time - m_rockPressedTime > 0.15f)) {
			holdingRockThrow = true;
		}

		// if you're aiming and not detached from the camera.
		bool aimingMouse = (m_gameInput.m_actionSet.mouseAim.IsPressed || (m_gameInput.m_actionSet.throwRockKeyboard.IsPressed && holdingRockThrow)) && !m_theCamera.mv_detachedCamera;
		bool aimingController =  m_gameInput.ControllerAimingButtonDown() || (m_gameInput.ControllerRockAimingButtonDown() && holdingRockThrow);
		
		bool aimingGun = (m_gameInput.ControllerAimingButtonDown() || m_gameInput.m_actionSet.mouseAim.IsPressed) && !m_theCamera.mv_detachedCamera;

		bool running = false;
		if (!CarryingBody()) {
			running = m_gameInput.m_actionSet.sprint.IsPressed;
		}

		// Special cases of movement that don't use default movement (different types of movement move on top of this)

		// Special Case 1: Busy
		if (m_playerCore.PlayerIsBusy() && !m_playerHealth.IsPlayerDead()) {
			if (m_playerCore.mv_busyDoTargetRotation) {
				RotateToTargetDirection(m_playerCore.mv_busyTargetRotation);
			}

			if (m_playerCore.mv_busyDoTargetPositionUpdating) {
				m_playerCore.mv_busyTargetPositionToStand = m_playerCore.GetBusyTargetPositionToStand(); // Constantly revalidate where he is heading
			}

			// While a fixed busy target is set, the slide runs only for the slide duration plus
			// 0.2 s after the busy start; an updating target keeps sliding for as long as the
			// player is busy.
			if ((m_playerCore.mv_busyDoTargetPositionUpdating) || (m_playerCore.mv_busyDoTargetPositionFixed && m_clock.time - m_playerCore.mv_busyStartTime <= m_slideToPositionDuration + 0.2f)) {
				// Lerp factor is deltaTime / duration, so with the 0.1 s default each frame closes
				// about deltaTime*10 of the remaining gap; this eases toward the target and is not
				// an exact arrival after 0.1 s.
				float slideMagnitude = 1f / m_slideToPositionDuration;
				transform.position = Vector3.Lerp(transform.position, m_playerCore.mv_busyTargetPositionToStand, m_clock.deltaTime * slideMagnitude); 
			}

			// A busy start time of 0 marks the animation as finished: no busy animator state
			// remains and no bool is still pending.
			if (!AnimatorStateBusy() && (m_playerCore.mv_busyPlayerAnimationBool == -1)) {
				m_playerCore.mv_busyStartTime = 0f; // Conditions satisfied, player has ended animation
			}
			// The busy animation bool is raised only after the busy delay and held in the busy
			// start time has passed; once the animator reports a busy state the bool index is set
			// to -1, so it is raised once per busy action.
			if ((m_clock.time - m_playerCore.mv_busyStartTime > m_playerCore.mv_busyAnimDelay)  && (m_playerCore.mv_busyPlayerAnimationBool !=-1)) {
				m_animator.SetBool (m_playerCore.mv_busyPlayerAnimationBool, true);
				if (AnimatorStateBusy ()) {
					m_playerCore.mv_busyPlayerAnimationBool = -1; // Time constraint is over, onto the next one
				}
			}
		}

		// Regular Movement:
		else {
			// Special Case 2: Hiding
			// Resolve Hiding end
			if (m_playerCore.mv_hideObject != null) {
				if (m_playerCore.mv_hidingState == eHidingState.StartUnhide) {
					m_playerCore.CompleteUnhide();
				} else if (m_playerCore.mv_hidingState == eHidingState.StartHide) {
					m_playerCore.CompleteHide();
				}
			}
			else
			{
				// Default Case
				MovementManagement (horizontal, vertical, false, running, looking, aimingMouse, aimingController, aimingGun, m_lastMoveInputController, verticalModified);
			}
		}
	}
	
	// Hiding, Busy
	private bool AnimatorStateBusy()
	{
		int baseLayerHash = m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
		int aimingLayerHash = m_animator.GetCurrentAnimatorStateInfo(1).fullPathHash;
		return ((baseLayerHash == m_hash.playerSubdueEnemyState) || 
				(baseLayerHash == m_hash.playerSubdueEnemySlowState) ||
				(baseLayerHash == m_hash.playerShoveEnemyState) || 
				(baseLayerHash == m_hash.playerShovedByEnemyState) ||
				(baseLayerHash == m_hash.useObjectState) ||
				(baseLayerHash == m_hash.useObjectSlowState) ||
				(aimingLayerHash == m_hash.useObjectSimpleState) ||
				(baseLayerHash == m_hash.searchBodyState) ||
				(baseLayerHash == m_hash.searchDeskState) ||
				(baseLayerHash == m_hash.hideClosetState) ||
				(baseLayerHash == m_hash.unhideClosetState) ||
				(baseLayerHash == m_hash.hideTrunkState) ||
				(baseLayerHash == m_hash.unhideTrunkState)
				);
	}

	public void ClearUsedAnimatorFlags()
	{
		int baseLayerHash = m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
		int aimingLayerHash = m_animator.GetCurrentAnimatorStateInfo(1).fullPathHash;
		if (baseLayerHash == m_hash.playerSubdueEnemyState) {m_animator.SetBool (m_hash.subduingBool, false); }
		if (baseLayerHash == m_hash.playerSubdueEnemySlowState) {m_animator.SetBool (m_hash.subduingSlowBool, false); }
		if (baseLayerHash == m_hash.playerShoveEnemyState) {m_animator.SetBool (m_hash.shovingBool, false); }
		if (baseLayerHash == m_hash.playerShovedByEnemyState) {m_animator.SetBool (m_hash.shovedBool, false); }
		if (baseLayerHash == m_hash.useObjectState) {m_animator.SetBool (m_hash.useObjectBool, false); }
		if (baseLayerHash == m_hash.useObjectSlowState) {m_animator.SetBool (m_hash.useObjectSlowBool, false); }
		if (aimingLayerHash == m_hash.useObjectSimpleState) {m_animator.SetBool (m_hash.useObjectSimpleBool, false); }
		if (baseLayerHash == m_hash.searchBodyState) {m_animator.SetBool (m_hash.searchBodyBool, false); }
		if (baseLayerHash == m_hash.searchDeskState) {m_animator.SetBool (m_hash.searchDeskBool, false); }
		if (baseLayerHash == m_hash.hideClosetState) {m_animator.SetBool (m_hash.hideClosetBool, false); }
		if (baseLayerHash == m_hash.unhideClosetState) {m_animator.SetBool (m_hash.unhideClosetBool, false); }
		if (baseLayerHash == m_hash.hideTrunkState) {m_animator.SetBool (m_hash.hideTrunkBool, false); }
		if (baseLayerHash == m_hash.unhideTrunkState) {m_animator.SetBool (m_hash.unhideTrunkBool, false); }
	}

	
	public void EnterAimMode(bool aimingGun)
	{
		if ((m_playerInventory.mv_myGun!=null)&&(aimingGun)) {
			m_animator.SetBool (m_playerCore.mv_currentAimingBool, true);
		}
        m_gameInput.m_analogAimPos = transform.position + transform.forward;
	}
	
	
	public void ExitAimMode()
	{
		m_gameInput.m_aimModeGun = false;
		m_gameInput.m_aimModeNonGun = false;
		m_gameInput.m_aimingController = false;
		m_animator.SetBool(m_playerCore.mv_currentAimingBool, false);     
		m_animator.applyRootMotion = true;
	}


	public void MovementManagement (float horizontal, float vertical, bool sneaking, bool running, bool looking, bool aimingMouse, bool aimingController, bool aimingGun, bool movingController, bool mouseControlMoveBackward)
	{
		// The debug force-sneak cheat counts as aiming, so it enters aim mode too.
		bool aiming = aimingMouse || aimingController || m_debugCheats.m_debugForceSneak;
		m_animator.SetBool (m_hash.sneakingBool, sneaking || aiming);

		bool ikOverride = false;
		if (aiming || ikOverride) {
			
			// Entering aim mode resets the aim point to one unit in front of the player, so a
			// stale target does not snap the turn.
			if (!m_gameInput.InAnyAimMode ()) {
				EnterAimMode(aimingGun);
			}

			if (aimingGun) {
				m_gameInput.m_aimModeGun = true;
			}
			else {
				m_gameInput.m_aimModeNonGun = true;
			}

			m_gameInput.m_lastTimeInAimMode = m_clock.time;
			m_gameInput.m_aimingController = aimingController;

			m_theCamera.UnzoomCamera();

			// Tutorial Reminders.  Aiming for a period, more get hints.
			if (mv_aimModeTime != -1f) {
				if (mv_aimModeTime == 0f) {
					mv_aimModeTime = m_clock.time;
				}
				else if (m_clock.time - mv_aimModeTime > m_tutorialTextReminders.m_tutorialAimTime) {
					m_tutorialTextReminders.PlayerHasAimed ();
					mv_aimModeTime = -1f;
				}
			}

			// Horizontal velocity is cleared each aiming tick; movement then comes only from the
			// direct translation below.
			m_rigidBody.velocity = new Vector3 (0f, m_rigidBody.velocity.y, 0f);

			// Choose how quickly the player will skid to forward look.
			float turnSmoothSpeed = m_turnSmoothing;
			if (aimingController) {
				turnSmoothSpeed = m_turnSmoothingControllerAiming;

				// -1 means no direction is being held. After the start delay the turn speed lerps
				// to the max over TimeToMax; Lerp clamps t to 1, so the max speed is held from then on.
				if (m_timeActivelyAiming != -1f) {
					if (m_clock.time - m_timeActivelyAiming > m_turnSmoothingControllerTimeToStartLerp) {
						turnSmoothSpeed = Mathf.Lerp ( m_turnSmoothingControllerAiming, m_turnSmoothingControllerAimingMax, (m_clock.time - m_timeActivelyAiming - m_turnSmoothingControllerTimeToStartLerp) / m_turnSmoothingControllerTimeToMax);
					}
				}

				SetControllerAimPosition (); // Tween to position using input
				// Both stick axes must be nonzero for the timer to start, so a purely horizontal
				// or purely vertical stick resets it to -1.
				if ((m_gameInput.m_actionSet.moveCamera.Vector.x != 0f) && (m_gameInput.m_actionSet.moveCamera.Vector.y != 0f)) {
					if (m_timeActivelyAiming == -1f) {
						m_timeActivelyAiming = m_clock.time;
						ResetControllerAiming();
					}
				} else { // Set value to -1 when not actively holding direction.
					m_timeActivelyAiming = -1f;
				}

				if (m_tobiiManager.DoTobiiAiming())
				{
					Vector3 shotPosition;
					GameObject hitSomething = m_playerCore.ShotImpactObject(out shotPosition, m_playerCore.m_reticleOrbitRadius);
					if (hitSomething!=null) {
						m_gameInput.m_analogAimPos = shotPosition;
					}
				}
			} else if (aimingMouse){
				SetMouseAimPosition ();
				m_timeActivelyAiming = -1f;
			}
			else {
				m_timeActivelyAiming = -1f;
			}

			Vector3 aimVector = m_gameInput.m_analogAimPos - transform.position;
			aimVector.y = 0f;
			if ((Mathf.Abs (aimVector.x) > 0.1f) || (Mathf.Abs (aimVector.z) > 0.1f)) {
				RotateToTargetDirection (aimVector, turnSmoothSpeed); // Don't rotate if mouse is right on top of us
			}
		}
		else {
			m_timeActivelyAiming = -1f;
			// Not using Controller, always update position so it's ready when player enters the mode
			if (!m_gameInput.IsUsingAController ()) {
				SetMouseAimPosition ();
			}

			if (mv_aimModeTime != -1f) {
				mv_aimModeTime = 0f; // Reset this without a trigger
			}

			ExitAimMode();

			// If you're facing right at a cursor, do nothing.
			if (!movingController) {
				if (m_savedSettings.m_orientToMouseMovementTankOn || (m_savedSettings.m_orientToMouseMovementOn && CurrentlyMoveTowardMouse())) {
					Vector3 aimVector = m_gameInput.m_analogAimPos - transform.position;
					aimVector.y = 0f;
					if ((Mathf.Abs (aimVector.x) > 0.1f) || (Mathf.Abs (aimVector.z) > 0.1f)) {
						RotateToTargetDirection (aimVector);
					}
				}
			}
		}

		// Handle angular movement
		bool normalSpeed = true;

		if ((horizontal != 0.0f) || (vertical != 0.0f)) {
			m_animator.SetBool (m_hash.lookingBool, false);
			float newHorizontal = horizontal;
			float newVertical = vertical;
			
			// The stick or key vector is rescaled so its largest component equals its length.
			// Example: (0.5, 0.5) has length 0.707, max 0.5, so it becomes (0.707, 0.707) with
			// length 1.0, and a diagonal is as fast as a straight line.
			float totalVector = Mathf.Sqrt(newHorizontal * newHorizontal + newVertical * newVertical);
			float maxValuePostDeadZone = Mathf.Max(Mathf.Abs(newHorizontal),Mathf.Abs(newVertical));
			if (maxValuePostDeadZone > 0f) {
				newHorizontal *= (totalVector / maxValuePostDeadZone);
				newVertical *= (totalVector / maxValuePostDeadZone);
			}
			
			Vector3 movement = new Vector3 (newHorizontal, 0f, newVertical);
			
			// After rescaling, the length can go above 1, so it is capped at 1 here.
			if (movement.magnitude > 1f) {
				movement.Normalize ();
			}
			
			// Forced stealth
			if (looking && lookingMoveTest) {
				movement *= 0.4f;
			}

			float movementSpeed = m_movementSpeed;
			if (running) {
				movementSpeed = m_runSpeed;
				// Tutorial Reminders.  Running for a period, more get hints.
				if (mv_sprintTime != -1f) {
					if (mv_sprintTime == 0f) {
						mv_sprintTime = m_clock.time;
					}
					else if (m_clock.time - mv_sprintTime > m_tutorialTextReminders.m_tutorialSprintTime) {
						m_tutorialTextReminders.PlayerHasSprinted ();
						mv_sprintTime = -1f;
					}
				}
				normalSpeed = false;
			}

			float targetSpeed;
            float walkSpeed = 0.8f;
            float walkSpeedPostWalkRate = 0.7f;

			if (looking) {
                // While in vision mode, speed follows the input alone and not the walk or run
                // speed. Example: magnitude 0.4 (vision slowdown) gives 0.7 * 0.4 / 0.8 = 0.35.
                targetSpeed = walkSpeedPostWalkRate * (movement.magnitude * (1f/walkSpeed));
				m_animator.SetBool (m_hash.sneakingBool, true);
			}
			else {
				targetSpeed = movementSpeed * movement.magnitude;
				m_animator.SetBool (m_hash.sneakingBool, false);
			}
			
			// No gravity while aiming
			if (!aiming) {
				if (looking) {
					m_rigidBody.AddForce (Physics.gravity * movement.magnitude * m_rigidBody.mass);
				}
				else {
					m_rigidBody.AddForce (Physics.gravity * 5f * movement.magnitude * m_rigidBody.mass);
				}
			}
			
			// Aiming and tank-style backward moves translate the rigidbody directly with root
			// motion off, so the animator must not move the body as well.
			if (aiming || ikOverride || mouseControlMoveBackward) {
				// AFTER THIS LINE USE PLAYER VARIABLES, NOT TRANSFORM, BECAUSE YOU ARE APPLYING DIRECT TRANSLATIONS
				// IF YOU USE TRANSFORM, YOU ARE BUYING A TICKET TO SLIDING AROUND
                float movementMagnitudeMultiplier = 1f;
				
				// Some movements (like pull out) happen too fast.  Allow this to be set here when specific movements are needed.
				if (!movingController && mouseControlMoveBackward) {//velocity too fast
					// Horizontal velocity is zeroed before the manual move so existing momentum
					// does not add to the translation.
					m_rigidBody.velocity = new Vector3(0f, m_rigidBody.velocity.y, 0f);
					movementMagnitudeMultiplier = 1.5f;
				}
				
                // Movement per tick is movement * multiplier * deltaTime, so full input gives 1
                // unit/s, or 1.5 units/s when moving backward with the mouse.
                Vector3 translationMath = movement * (movementMagnitudeMultiplier * m_clock.deltaTime);
                m_animator.applyRootMotion = false;
				m_rigidBody.MovePosition(transform.position + translationMath);
				float animatorWalkSpeed = 0.4f;
				
				// Flag treated to walking
				m_animator.SetFloat (m_hash.speedFloat, animatorWalkSpeed);


			}
			else {
				// When the player is turned toward the mouse, don't turn toward the movement input
				if (movingController || !(m_savedSettings.m_orientToMouseMovementTankOn || (m_savedSettings.m_orientToMouseMovementOn && CurrentlyMoveTowardMouse()))) {
					Rotating (horizontal, vertical);
				}
				m_animator.applyRootMotion = true;

				m_animator.SetFloat (m_hash.speedFloat, targetSpeed);
			}
			
		}
		else {
			m_animator.SetBool (m_hash.lookingBool, looking);
			if (m_debugCheats.m_debugForceSneak)
            {
				m_animator.SetFloat (m_hash.speedFloat, 0.4f);
            }
			else
            {
                m_animator.SetFloat(m_hash.speedFloat, 0f, m_speedDecelerateDampTime, m_clock.deltaTime); // deltatime always needed when using smooth for animators.
            }

			if (sneaking || m_debugCheats.m_debugForceSneak)
			{
				m_animator.SetBool (m_hash.sneakingBool, true);
			}
			else {
				m_animator.SetBool (m_hash.sneakingBool, false);
			}
		}

		// Tutorial Reminders.  Sprinting for a period, more get hints.  Canceling time
		if ((mv_sprintTime != -1f) && normalSpeed) {
			mv_sprintTime = 0f;
		}
	}

	public bool IsRunning()
	{
		bool running = false;
        // Compares the animator speed parameter against the walk speed; with m_runSpeed equal to
        // m_movementSpeed, as in the defaults, this never returns true.
        if (m_animator.GetFloat(m_hash.speedFloat) > m_movementSpeed) {
			running = true;
        }
		return running;
	}

	public bool IsSneaking() {
		return (m_animator.GetBool(m_hash.sneakingBool));
	}

	bool Rotating (float horizontal, float vertical)
	{
		Vector3 targetDirection = new Vector3 (horizontal, 0f, vertical);
		return RotateToTargetDirection (targetDirection);
	}

    public bool RotateToTargetDirection(Vector3 targetDirection, float smoothingOverride = 0f)
    {
		
		// A smoothing of 0 selects the default turn speed, so a caller cannot request a zero turn
		// rate.
		float turnSmoothingThisCall = ((smoothingOverride == 0f) ? m_turnSmoothing : smoothingOverride);
		// A zero target direction makes LookRotation return identity; callers skip near-zero aim
		// vectors for this reason.
		Quaternion beforeLookRotation = Quaternion.LookRotation(targetDirection, Vector3.up);
		// Lerp t = smoothing * deltaTime, clamped to 1; at 15 and 0.02 s each tick covers 30% of
		// the remaining angle.
		Quaternion currentLookRotation = Quaternion.Lerp (m_rigidBody.rotation, beforeLookRotation, turnSmoothingThisCall * m_clock.deltaTime);
		
		m_rigidBody.MoveRotation (currentLookRotation);
        // Returns true only when this tick's rotation exactly equals the target, usually when t
        // reached 1.
        if (currentLookRotation == beforeLookRotation)
        {
            return true;
        }
        else
        {
            return false;
        }
	}

	public bool CarryingBody()
	{
		return (mv_carryingEnemyAI != null);
	}

	public bool CarryingBodyBlocksPA() {
		return ((mv_carryingEnemyAI != null) && mv_carryingEnemyAIBlocksPA);
	}

	public bool CarryingThisNPC(GameObject thisNPCGameObject)
	{
		return ((mv_carryingEnemyAI != null) && (mv_carryingEnemyAI.gameObject == thisNPCGameObject));
	}

	private void CarryBody(BTEnemyCore theBody)
	{
		mv_carryingEnemyAI = theBody;
		BTEnemySight sight = mv_carryingEnemyAI.GetComponent<BTEnemySight>();
		// The carried body's PA-blocking flag is copied at pickup and cleared on removal.
		mv_carryingEnemyAIBlocksPA = sight.m_turnOffPAWhenNear;

		// Assign the prop
		if (mv_carriedBodyProp != null) {
			mv_carriedBodyProp.SetActive(true);
		}
		// OR create the prop
		else if (m_carriedBodyPropPrefab != null) {
			Transform jointToAttachTo = m_animator.GetBoneTransform(m_carriedBodyJoint);
			mv_carriedBodyProp = GameObject.Instantiate(m_carriedBodyPropPrefab, jointToAttachTo.transform.position + (transform.forward * m_carriedBodyForwardOffset) + (transform.right * m_carriedBodyRightOffset) + (transform.up * m_carriedBodyUpOffset), transform.rotation);
			mv_carriedBodyProp.transform.parent = jointToAttachTo;
			mv_carriedBodyProp.transform.RotateAround(mv_carriedBodyProp.transform.position, mv_carriedBodyProp.transform.right, -20f);
		}

		// A missing prefab on first carry leaves the prop null, so this line throws.
		CarriedBody carriedBody = mv_carriedBodyProp.GetComponent<CarriedBody> ();
		if (carriedBody != null) {
			BTEnemyColor enemyColor = mv_carryingEnemyAI.GetComponentInChildren<BTEnemyColor>();
			if (enemyColor!=null) {
				carriedBody.SetColors(enemyColor.m_shirtColorStored, enemyColor.m_skinColorStored, enemyColor.m_hatColorStored);
			}
			else {
				Debug.LogError ("No EnemyColor object on the NPC you are carrying!  carried body will look wrong");
			}
		}

		m_playerCore.PlayAudioClipOnMe (m_pickupBodySound, 1f, 128);
	}

	// Called from Animation State end
	public void PickupBody(BTEnemyCore theBody)
	{
		theBody.PlayerPickup ();
		CarryBody (theBody);
	}

	public void RetrieveStashedBody(BTEnemyCore theBody)
	{
		CarryBody (theBody);
	}

	// Called upon state exit from carrying state
	public void DropBody()
	{
		if (mv_carryingEnemyAI != null) {
			if (mv_carryingEnemyAI.IsDead()) {
				m_playerCore.PlayAudioClipOnMeDelayed (m_dropBodySound, m_dropBodySoundDelay, 1f, 128);
			}
			// The body is placed at the player before drop so it reappears where it was carried.
			mv_carryingEnemyAI.transform.position = transform.position;
			mv_carryingEnemyAI.PlayerDrop (m_playerInventory.GetSubdueMultiplier ());
			RemoveCarriedBody();
		}
	}

	/// <summary>
	/// Returns the carried enemy or null; the prop is hidden and reused, not destroyed.
	/// </summary>
	public BTEnemyCore RemoveCarriedBody()
	{
		BTEnemyCore carriedBody = mv_carryingEnemyAI;

		if (mv_carryingEnemyAI != null) {
			mv_carryingEnemyAI = null;

			// Turn p_a back on, if off
			if (mv_carryingEnemyAIBlocksPA) {
				m_PAVoiceManager.TurnOffPAObjectNearby();
			}
			mv_carryingEnemyAIBlocksPA = false;

			// Turn off the prop
			if (mv_carriedBodyProp!=null) {
				mv_carriedBodyProp.SetActive(false);
			}
		}

		return carriedBody;
	}

	/// <summary>
	/// The serialized copy holds only the three tutorial timers.
	/// </summary>
	public T GetSaveData<T> ()
	{
		return Serializer.singleton.GetSerializedData<T> (CreateSaveData ()); // This will generate a serialized class that looks right in the player's save files, but it will not be the actual data string stored
	}

	protected PlayerMovementSaveData CreateSaveData ()
	{
		// Note that this will not save constant Monobhevaiors or stuff like that, but just for demonstration let's do a little
		PlayerMovementSaveData playerMovementSaveData = new PlayerMovementSaveData(mv_aimModeTime, mv_sprintTime, mv_sightConesTime);
		
		return playerMovementSaveData;
	}

	public void RestoreFromSave<T> (T data) // This data will look like the serialized data, but it is not the actual string stored in the container
	{	
		PlayerMovementSaveData saveData = Serializer.singleton.GetDeserializedData<PlayerMovementSaveData, T> (data);
		// A null result means the data did not convert; the timers keep their current values.
		if (saveData == null) {
			Debug.Log ("PlayerCore.RestoreFromSave: Error, save data passed in cannot cast to PlayerMovementSaveData.  Cannot restore. ");
			return;
		}
		
		try {
			mv_aimModeTime = saveData.m_aimModeTime;
			mv_sprintTime = saveData.m_sprintTime;
			mv_sightConesTime = saveData.m_sightConesTime;
			// Since the body is restored in a serialized state and will automatically find it's PlayerCore(?), PlayerMovement, and other references at that point.
			if (mv_carriedBodyProp != null) {
				GameObject.Destroy(mv_carriedBodyProp);
				mv_carriedBodyProp = null;
			}
		}
		catch(System.NullReferenceException nre) {
			Debug.Log ("PlayerMovement.RestoreFromSave: Error, tried to restore but some data was null. " + nre.Message);
		}
	}
}

/*
 * Turns the player's animator parameter names and state paths into Animator.StringToHash ints
 * once, in Awake. Other scripts can then call SetBool or SetFloat and compare state info with ints
 * instead of hashing strings each frame. Until Awake has run every field is 0, which matches no
 * parameter or state.
 */
using UnityEngine;

/// <summary>
/// Animator parameter and state hashes of the player's animator. State hashes are full-path
/// hashes ("Layer.State"), as GetCurrentAnimatorStateInfo().fullPathHash gives them.
/// </summary>
public class HashIDs : MonoBehaviour
{
	// Parameters
	[HideInInspector] public int speedFloat;
	/// <summary>
	/// Each string must match the controller's parameter name exactly; a mismatched name gives a
	/// hash no parameter has, and setting it changes nothing.
	/// </summary>
	[HideInInspector] public int aimWeightFloat;
	[HideInInspector] public int sneakingBool;
	[HideInInspector] public int lookingBool;
	[HideInInspector] public int subduingBool;
	[HideInInspector] public int subduingSlowBool;
	[HideInInspector] public int shovingBool;
	[HideInInspector] public int shovedBool;
	[HideInInspector] public int useObjectBool;
	[HideInInspector] public int useObjectSlowBool;
	[HideInInspector] public int useObjectSimpleBool;
	[HideInInspector] public int searchBodyBool;
	[HideInInspector] public int searchDeskBool;
	[HideInInspector] public int hideClosetBool;
	[HideInInspector] public int unhideClosetBool;
	[HideInInspector] public int hideTrunkBool;
	[HideInInspector] public int unhideTrunkBool;

	// States of the base layer, except useObjectSimpleState on the aiming layer (layer 1)
	[HideInInspector] public int playerSubdueEnemyState;
	/// <summary>
	/// Slow variants are separate states with their own hashes, so a check for subduing has to test
	/// both PlayerSubdueEnemy and PlayerSubdueEnemySlow.
	/// </summary>
	[HideInInspector] public int playerSubdueEnemySlowState;
	[HideInInspector] public int playerShoveEnemyState;
	[HideInInspector] public int playerShovedByEnemyState;
	[HideInInspector] public int useObjectState;
	[HideInInspector] public int useObjectSlowState;
	[HideInInspector] public int useObjectSimpleState;
	[HideInInspector] public int searchBodyState;
	[HideInInspector] public int searchDeskState;
	[HideInInspector] public int hideClosetState;
	[HideInInspector] public int unhideClosetState;
	[HideInInspector] public int hideTrunkState;
	[HideInInspector] public int unhideTrunkState;

	/// <summary>
	/// Awake runs before any Start, so scripts reading these hashes from Start or later get the
	/// computed values.
	/// </summary>
	void Awake()
	{
		speedFloat = Animator.StringToHash("Speed");
		aimWeightFloat = Animator.StringToHash("AimWeight");
		sneakingBool = Animator.StringToHash("Sneaking");
		lookingBool = Animator.StringToHash("Looking");
		subduingBool = Animator.StringToHash("Subduing");
		subduingSlowBool = Animator.StringToHash("SubduingSlow");
		shovingBool = Animator.StringToHash("Shoving");
		shovedBool = Animator.StringToHash("Shoved");
		useObjectBool = Animator.StringToHash("UseObject");
		useObjectSlowBool = Animator.StringToHash("UseObjectSlow");
		useObjectSimpleBool = Animator.StringToHash("UseObjectSimple");
		searchBodyBool = Animator.StringToHash("SearchBody");
		searchDeskBool = Animator.StringToHash("SearchDesk");
		hideClosetBool = Animator.StringToHash("HideCloset");
		unhideClosetBool = Animator.StringToHash("UnhideCloset");
		hideTrunkBool = Animator.StringToHash("HideTrunk");
		unhideTrunkBool = Animator.StringToHash("UnhideTrunk");

		// Full paths join layer and state name with a dot; hashing only the state name would give
		// a short-name hash that never equals fullPathHash.
		playerSubdueEnemyState = Animator.StringToHash("Base Layer.PlayerSubdueEnemy");
		playerSubdueEnemySlowState = Animator.StringToHash("Base Layer.PlayerSubdueEnemySlow");
		playerShoveEnemyState = Animator.StringToHash("Base Layer.PlayerShoveEnemy");
		playerShovedByEnemyState = Animator.StringToHash("Base Layer.PlayerShovedByEnemy");
		useObjectState = Animator.StringToHash("Base Layer.UseObject");
		useObjectSlowState = Animator.StringToHash("Base Layer.UseObjectSlow");
		// Only this state sits on the Aiming layer, so its path starts with that layer's name and
		// it must be compared against state info read from layer 1, not layer 0.
		useObjectSimpleState = Animator.StringToHash("Aiming.UseObjectSimple");
		searchBodyState = Animator.StringToHash("Base Layer.SearchBody");
		searchDeskState = Animator.StringToHash("Base Layer.SearchDesk");
		hideClosetState = Animator.StringToHash("Base Layer.HideCloset");
		unhideClosetState = Animator.StringToHash("Base Layer.UnhideCloset");
		hideTrunkState = Animator.StringToHash("Base Layer.HideTrunk");
		unhideTrunkState = Animator.StringToHash("Base Layer.UnhideTrunk");
	}
}

using UnityEngine;

/// <summary>
/// The player character's look: gender and skin shade, and the Animator of the model below the player.
/// </summary>
public class PlayerCharSetup : MonoBehaviour
{
	[HideInInspector]
	public ePlayerGender mv_gender = ePlayerGender.Male;
	[HideInInspector]
	public ePlayerSkinShade mv_skinShade = ePlayerSkinShade.Light;

	public static Animator GetAnimator(GameObject player)
	{
		return player.GetComponentInChildren<Animator>();
	}
}

/*
 * Records whether the player is dead; IsPlayerDead reads mv_isDead.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
	[HideInInspector]
	public bool mv_isDead = false;

	public bool IsPlayerDead()
	{
		return mv_isDead;
	}
}

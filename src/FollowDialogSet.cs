using UnityEngine;

public enum eFollowDialogType
{
	StartFollow,
	PauseFollow,
	WhileFollowing
}

/// <summary>
/// The lines an NPC says when it starts or pauses following the player, and while following,
/// with the delays between the while-following lines.
/// </summary>
public class FollowDialogSet : MonoBehaviour
{
	public AudioClip[] m_startFollowClips;
	public AudioClip[] m_pauseFollowClips;
	public AudioClip[] m_whileFollowingClips;
	public AudioClip[] m_whileFollowingApocalypseClips;

	public float m_intermitentDialogDelayMin = 10f;
	public float m_intermitentDialogDelayMax = 20f;
	public float m_intermitentDialogApocalypseDelayMin = 5f;
	public float m_intermitentDialogApocalypseDelayMax = 10f;
}

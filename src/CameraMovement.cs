using UnityEngine;

/// <summary>
/// Keeps the main camera at its starting offset from the player, closer in while a conversation
/// zoom is on. A detached camera stays where it is, and the player can't move meanwhile.
/// </summary>
public class CameraMovement : MonoBehaviour
{
	public float m_conversationZoomFraction = 0.6f;	// Share of the camera distance kept while zoomed in on a conversation
	public float m_conversationZoomHoldTime = 3f;	// The zoom ends this long after a conversation was last available

	[HideInInspector]
	public float m_relCameraPosMag;					// Camera distance from the player, unzoomed
	[HideInInspector]
	public bool mv_detachedCamera = false;

	private Vector3 m_relCameraPos;					// Camera offset from the player at the start
	private bool mv_conversationZoom = false;
	private float mv_conversationAvailableTime = 0f;

	private Transform m_player;
	private SavedSettings m_savedSettings;
	private PPClock m_clock;

	void Start()
	{
		m_player = GameObject.FindGameObjectWithTag("Player").transform;
		m_savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
		m_clock = GameObject.FindGameObjectWithTag("CentralSystems").GetComponent<PPClock>();

		m_relCameraPos = transform.position - m_player.position;
		m_relCameraPosMag = m_relCameraPos.magnitude;
	}

	void Update()
	{
		if (mv_conversationZoom && (m_clock.time - mv_conversationAvailableTime > m_conversationZoomHoldTime))
		{
			mv_conversationZoom = false;
		}

		if (!mv_detachedCamera)
		{
			float cameraDistance = m_relCameraPosMag;
			if (mv_conversationZoom)
			{
				cameraDistance *= m_conversationZoomFraction;
			}
			transform.position = m_player.position + m_relCameraPos.normalized * cameraDistance;
		}
	}

	public void PlayerConversationAutoZoom()
	{
		if (m_savedSettings.m_doAutoZoom)
		{
			mv_conversationZoom = true;
			SetConversationAvailableTime();
		}
	}

	public void PlayerConversationEndAutoZoom()
	{
		if (m_savedSettings.m_doAutoZoom)
		{
			mv_conversationZoom = false;
		}
	}

	public void SetConversationAvailableTime()
	{
		mv_conversationAvailableTime = m_clock.time;
	}

	public void UnzoomCamera()
	{
		mv_conversationZoom = false;
	}
}

using UnityEngine;

/// <summary>
/// An object the player can carry. Held objects are matched to wanted ones by their name enum.
/// </summary>
public class InventoryObject : MonoBehaviour
{
	public eInventoryObjectName m_objectNameEnum;
	public Sprite m_sprite;
	public Color m_spriteColor = Color.white;
	public bool m_isNote = false;					// Notes are read and shown, never given away
	public bool m_isTargetSpecificMarker = false;
	public float m_subdueMultiplier = 1f;			// Holding this scales how long a subdued NPC stays down

	public bool IsNote()
	{
		return m_isNote;
	}

	public virtual bool IsGun()
	{
		return false;
	}
}

using UnityEngine;

/// <summary>
/// The body prop on the player's back, coloured like the NPC being carried.
/// </summary>
public class CarriedBody : MonoBehaviour
{
	public Renderer m_shirtRenderer;
	public Renderer m_skinRenderer;
	public Renderer m_hatRenderer;

	public void SetColors(Color shirtColor, Color skinColor, Color hatColor)
	{
		m_shirtRenderer.material.color = shirtColor;
		m_skinRenderer.material.color = skinColor;
		m_hatRenderer.material.color = hatColor;
	}
}

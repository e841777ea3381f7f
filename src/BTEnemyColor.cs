using UnityEngine;

/// <summary>
/// An NPC's colours, picked at Awake from the palettes that have entries, and stored for the body
/// the player carries.
/// </summary>
public class BTEnemyColor : MonoBehaviour
{
	public Color[] m_hatColors;
	public Color[] m_shirtColors;
	public Color[] m_skinColors;

	public Color m_hatColorStored = Color.white;
	public Color m_shirtColorStored = Color.white;
	public Color m_skinColorStored = Color.white;

	void Awake()
	{
		if (m_hatColors.Length > 0)
		{
			m_hatColorStored = m_hatColors[RandomPP.Range(0, m_hatColors.Length)];
		}
		if (m_shirtColors.Length > 0)
		{
			m_shirtColorStored = m_shirtColors[RandomPP.Range(0, m_shirtColors.Length)];
		}
		if (m_skinColors.Length > 0)
		{
			m_skinColorStored = m_skinColors[RandomPP.Range(0, m_skinColors.Length)];
		}
	}
}

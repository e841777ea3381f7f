using System;
using UnityEngine;

/// <summary>
/// A set of special PA lines. The chance it is picked depends on how many games ago it last played:
/// m_playChance[games since], its last entry for longer, m_neverPlayedChance if never.
/// </summary>
[Serializable]
public class SpecialDialogSet
{
	public AudioClip[] m_lines = new AudioClip[0];
	// Used instead of m_lines when they have entries and the preachers' moralities match
	public AudioClip[] m_bothLightLines = new AudioClip[0];
	public AudioClip[] m_bothDarkLines = new AudioClip[0];
	public AudioClip[] m_mixedLines = new AudioClip[0];
	public string[] m_tags = new string[0];
	public bool m_isMusic = false;
	public float m_neverPlayedChance = 1f;
	public float[] m_playChance = new float[] { 1f };

	/// <summary>
	/// A random line for the preachers' moralities, with the set's tags; null if it has none.
	/// </summary>
	public AudioClip GetSpecialLine(MoralitySystem moralitySystem, out string[] tags)
	{
		tags = m_tags;
		AudioClip[] lines = m_lines;
		if (moralitySystem.BothPreachersLight() && m_bothLightLines.Length > 0)
		{
			lines = m_bothLightLines;
		}
		else if (moralitySystem.BothPreachersDark() && m_bothDarkLines.Length > 0)
		{
			lines = m_bothDarkLines;
		}
		else if (moralitySystem.PreachersMixed() && m_mixedLines.Length > 0)
		{
			lines = m_mixedLines;
		}

		if (lines.Length == 0)
		{
			return null;
		}
		return lines[RandomPP.Range(0, lines.Length)];
	}
}

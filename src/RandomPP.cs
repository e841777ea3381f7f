using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's random numbers, from one generator that DebugCheats seeds with the seed it stores.
/// </summary>
public static class RandomPP
{
	static System.Random m_random = new System.Random();

	public static void SetSeed(int seed)
	{
		m_random = new System.Random(seed);
	}

	/// <summary>
	/// min inclusive, max exclusive; Range(0, 0) gives 0.
	/// </summary>
	public static int Range(int min, int max)
	{
		return m_random.Next(min, max);
	}

	/// <summary>
	/// min and max inclusive.
	/// </summary>
	public static float Range(float min, float max)
	{
		return min + (float)m_random.NextDouble() * (max - min);
	}

	/// <summary>
	/// Shuffles the list in place (Fisher-Yates).
	/// </summary>
	public static void ShuffleDialogLinesList(List<AudioClip> dialogLines)
	{
		for (int i = dialogLines.Count - 1; i > 0; i--)
		{
			int j = m_random.Next(0, i + 1);
			AudioClip temp = dialogLines[i];
			dialogLines[i] = dialogLines[j];
			dialogLines[j] = temp;
		}
	}
}

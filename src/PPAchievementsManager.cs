using UnityEngine;

/// <summary>
/// Awards the achievements for meeting characters and completing their quests, through the
/// platform in SavedSettings.
/// </summary>
public class PPAchievementsManager : MonoBehaviour
{
	// Achievement index per NPCName value; -1 (or no entry) for none
	public int[] m_characterMetAchievements;
	public int[] m_characterQuestCompleteAchievements;

	private SavedSettings m_savedSettings;

	void Start()
	{
		m_savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
	}

	public void CharacterMet(NPCName npcName, eSpecialNPCType specialNPCType)
	{
		Debug.Log("Character met: " + npcName + " (" + specialNPCType + ")");
		AwardCharacterAchievement(m_characterMetAchievements, npcName);
	}

	public void CharacterQuestComplete(NPCName npcName)
	{
		Debug.Log("Character quest complete: " + npcName);
		AwardCharacterAchievement(m_characterQuestCompleteAchievements, npcName);
	}

	void AwardCharacterAchievement(int[] achievements, NPCName npcName)
	{
		int index = (int)npcName;
		if (index < achievements.Length && achievements[index] != -1)
		{
			m_savedSettings.AwardAchievement(achievements[index]);
		}
	}
}

using UnityEngine;

public enum ePreacherMorality
{
	Light,
	Dark
}

public enum eNarrativeScenario
{
	IsaacLightRebeccaLight,
	IsaacLightRebeccaDark,
	IsaacDarkRebeccaLight,
	IsaacDarkRebeccaDark,
	Count
}

/// <summary>
/// Chapter titles; the ending titles come last, from JoinCultEnding on.
/// </summary>
public enum eChapterTitles
{
	BillieMet,
	AlexFollows,
	AlexTalkedToAndLeft,
	JoinCultEnding
}

public enum eLogicState
{
	NotSet,
	True,
	False
}

/// <summary>
/// The two preachers' moralities, the chapter titles and endings of this game, and the total
/// gameplay time over all games.
/// </summary>
public class MoralitySystem : MonoBehaviour
{
	private const eChapterTitles m_firstEndingChapterTitle = eChapterTitles.JoinCultEnding;
	public static int staticEndingChapterTitleCount = System.Enum.GetValues(typeof(eChapterTitles)).Length - (int)m_firstEndingChapterTitle;

	public float m_chapterTitleDuration = 5f;

	[HideInInspector]
	public ePreacherMorality mv_moralityIsaac = ePreacherMorality.Light;
	[HideInInspector]
	public ePreacherMorality mv_moralityRebecca = ePreacherMorality.Light;
	[HideInInspector]
	public bool m_inEndingTitles = false;
	[HideInInspector]
	public eLogicState mv_triggerFinalApocalypse = eLogicState.NotSet;

	private bool[] mv_chapterTitleDone;

	private PPClock m_clock;
	private PPStrings m_strings;
	private DifficultyLevelManager m_difficultyLevel;
	private HUDManager m_hudManager;
	private SavedSettings m_savedSettings;

	void Awake()
	{
		m_clock = GetComponent<PPClock>();
		m_strings = GetComponent<PPStrings>();
		m_difficultyLevel = GetComponent<DifficultyLevelManager>();
		m_hudManager = HUDManager.GetHudManager();
		mv_chapterTitleDone = new bool[System.Enum.GetValues(typeof(eChapterTitles)).Length];
	}

	void Start()
	{
		m_savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
	}

	void Update()
	{
		if (!m_inEndingTitles)
		{
			m_savedSettings.mv_totalGameplayTime += m_clock.deltaTime;
		}
	}

	public bool BothPreachersDark()
	{
		return mv_moralityIsaac == ePreacherMorality.Dark && mv_moralityRebecca == ePreacherMorality.Dark;
	}

	public bool BothPreachersLight()
	{
		return mv_moralityIsaac == ePreacherMorality.Light && mv_moralityRebecca == ePreacherMorality.Light;
	}

	public bool PreachersMixed()
	{
		return mv_moralityIsaac != mv_moralityRebecca;
	}

	public eNarrativeScenario GetScenarioFromPreacherMoralities()
	{
		if (mv_moralityIsaac == ePreacherMorality.Light)
		{
			return (mv_moralityRebecca == ePreacherMorality.Light) ? eNarrativeScenario.IsaacLightRebeccaLight : eNarrativeScenario.IsaacLightRebeccaDark;
		}
		return (mv_moralityRebecca == ePreacherMorality.Light) ? eNarrativeScenario.IsaacDarkRebeccaLight : eNarrativeScenario.IsaacDarkRebeccaDark;
	}

	/// <summary>
	/// Seconds of gameplay over every game played, kept in SavedSettings.
	/// </summary>
	public float GetGrandTotalGameplayTime()
	{
		return m_savedSettings.mv_totalGameplayTime;
	}

	public bool HasDoneChapterTitle(eChapterTitles chapterTitle)
	{
		return mv_chapterTitleDone[(int)chapterTitle];
	}

	/// <summary>
	/// Shows a chapter title once per game. An ending title also starts the ending titles and
	/// records the ending, with the difficulty it was reached on, in the saved settings.
	/// </summary>
	public void DoChapterTitle(eChapterTitles chapterTitle)
	{
		if (HasDoneChapterTitle(chapterTitle))
		{
			return;
		}
		mv_chapterTitleDone[(int)chapterTitle] = true;
		m_hudManager.DisplayScriptText(m_strings.GetChapterTitleString(chapterTitle), m_chapterTitleDuration, false);

		if (chapterTitle >= m_firstEndingChapterTitle)
		{
			m_inEndingTitles = true;

			int endingIndex = chapterTitle - m_firstEndingChapterTitle;
			m_savedSettings.m_endingChapterTitleAchieved[endingIndex] = true;
			if (m_difficultyLevel.mv_currentDifficultyLevel > m_savedSettings.m_endingChapterTitleAchievedMaxDifficulty[endingIndex])
			{
				m_savedSettings.m_endingChapterTitleAchievedMaxDifficulty[endingIndex] = m_difficultyLevel.mv_currentDifficultyLevel;
			}
			m_savedSettings.m_endingsAchievedCount++;
			m_savedSettings.SaveSettings();
		}
	}

	public void TriggerJoinCultEnding()
	{
		DoChapterTitle(eChapterTitles.JoinCultEnding);
	}
}

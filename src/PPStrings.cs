/*
 * Holds the game's text. DetectLanguage picks a language from the system's UI culture, and
 * SetLocalizationLanguage copies that language's row of m_words into the public word fields. The
 * Get...String methods map enum values to fixed English text, giving an empty string for any value
 * they do not list.
 */
using UnityEngine;

/// <summary>
/// Each value's int is its row in m_words, so the order here and the row order must stay the same.
/// </summary>
public enum eLanguages
{
	english,
	Japanese,
	Chinsese,
	Russian
}

/// <summary>
/// The game's texts. The ammo and gun words follow the language set; names, chapter titles and
/// tutorial texts are English in every language.
/// </summary>
public class PPStrings : MonoBehaviour
{
	/// <summary>
	/// Start as the English row, so the words read English until SetLocalizationLanguage runs.
	/// </summary>
	[HideInInspector] public string BULLET = "BULLET";
	[HideInInspector] public string BULLETS = "BULLETS";
	[HideInInspector] public string DART = "DART";
	[HideInInspector] public string DARTS = "DARTS";
	[HideInInspector] public string SHELL = "SHELL";
	[HideInInspector] public string SHELLS = "SHELLS";
	[HideInInspector] public string GUNS = "GUNS";

	// Per language in eLanguages order: BULLET, BULLETS, DART, DARTS, SHELL, SHELLS, GUNS
	static string[][] m_words = new string[][]
	{
		new string[] { "BULLET", "BULLETS", "DART", "DARTS", "SHELL", "SHELLS", "GUNS" },
		new string[] { "弾", "弾", "ダーツ", "ダーツ", "散弾", "散弾", "銃" },
		new string[] { "子弹", "子弹", "飞镖", "飞镖", "霰弹", "霰弹", "枪" },
		new string[] { "ПУЛЯ", "ПУЛИ", "ДРОТИК", "ДРОТИКИ", "ПАТРОН", "ПАТРОНЫ", "ОРУЖИЕ" }
	};

	/// <summary>
	/// The language of the system's user interface, English when the game has no such language.
	/// </summary>
	public static eLanguages DetectLanguage()
	{
		// Both simplified and traditional Chinese cultures report "zh", so both get the same
		// language.
		switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
		{
			case "ja": return eLanguages.Japanese;
			case "zh": return eLanguages.Chinsese;
			case "ru": return eLanguages.Russian;
		}
		// Any other code, including the invariant culture's "iv", falls back to english.
		return eLanguages.english;
	}

	/// <summary>
	/// saveSetting is not acted on here: SavedSettings stores the language itself.
	/// </summary>
	public void SetLocalizationLanguage(eLanguages language, bool saveSetting)
	{
		// The enum value is the row index, e.g. Russian is 3 and takes the fourth row; a value
		// outside 0 to 3 would throw IndexOutOfRangeException.
		string[] words = m_words[(int)language];
		// Column order in each row is the field order below.
		BULLET = words[0];
		BULLETS = words[1];
		DART = words[2];
		DARTS = words[3];
		SHELL = words[4];
		SHELLS = words[5];
		GUNS = words[6];
	}

	public string GetNPCNameString(NPCName npcName)
	{
		switch (npcName)
		{
			case NPCName.Alex: return "Alex";
			case NPCName.Isaac: return "Isaac";
			case NPCName.Rebecca: return "Rebecca";
		}
		// NPCName.unset lands here and gets an empty string.
		return string.Empty;
	}

	public string GetInventoryObjectNameString(eInventoryObjectName objectName)
	{
		switch (objectName)
		{
			case eInventoryObjectName.Note: return "Note";
			case eInventoryObjectName.Rock: return "Rock";
			case eInventoryObjectName.Pistol: return "Pistol";
			case eInventoryObjectName.Rifle: return "Rifle";
			case eInventoryObjectName.Shotgun: return "Shotgun";
			case eInventoryObjectName.DartGun: return "Dart Gun";
			case eInventoryObjectName.TranqRifle: return "Tranquilizer Rifle";
		}
		return string.Empty;
	}

	public string GetChapterTitleString(eChapterTitles chapterTitle)
	{
		switch (chapterTitle)
		{
			case eChapterTitles.BillieMet: return "Meeting Billie";
			case eChapterTitles.AlexFollows: return "Alex Follows";
			case eChapterTitles.AlexTalkedToAndLeft: return "Leaving Alex";
			// JoinCultEnding is the first ending title, which MoralitySystem shows with
			// DisplayScriptText.
			case eChapterTitles.JoinCultEnding: return "Joining the Cult";
		}
		return string.Empty;
	}

	public string GetTutorialBlockString(eTutorialTextBlocks block)
	{
		switch (block)
		{
			case eTutorialTextBlocks.Aim: return "Aim:  Hold the aim button (right mouse button or left trigger) and point at a target.";
			case eTutorialTextBlocks.Sprint: return "Sprint:  Hold the sprint button to run.  Running is fast but noisy.";
			case eTutorialTextBlocks.SightCones: return "Vision Mode:  Hold the vision mode button to see where people are looking.";
			case eTutorialTextBlocks.LookAtMap: return "Map:  Open the map to see where you are and the people you have marked.";
			case eTutorialTextBlocks.ThrowRock: return "Throw a Rock:  Hold the throw button, aim and release to make a noise that draws people away.";
		}
		return string.Empty;
	}
}

/*
 * Swaps the font and font size of fixed groups of UI Text elements to match a chosen language.
 * Each of the five FontSet fields is paired with a Text array that takes its font. Each of the
 * seven FontSizeSet fields is paired with a Text array that takes its size. ChangeAllFonts pushes
 * every group through ChangeFont and ChangeFontSize. TestAllFonts runs matching checks that report
 * any Text whose font or size differs from the English entry, and both paths skip a group whose
 * set is left unassigned.
 */
using UnityEngine;

public class FontChanger : MonoBehaviour 
{
	public FontSet m_font1Set;
	public UnityEngine.UI.Text[] m_font1ChangeObjects;
	public FontSet m_font2Set;
	public UnityEngine.UI.Text[] m_font2ChangeObjects;
	public FontSet m_font3Set;
	public UnityEngine.UI.Text[] m_font3ChangeObjects;
	public FontSet m_font4Set;
	public UnityEngine.UI.Text[] m_font4ChangeObjects;
	public FontSet m_font5Set;
	public UnityEngine.UI.Text[] m_font5ChangeObjects;

	public FontSizeSet m_fontSizeSet1;
	public UnityEngine.UI.Text[] m_fontSize1ChangeObjects;
	public FontSizeSet m_fontSizeSet2;
	public UnityEngine.UI.Text[] m_fontSize2ChangeObjects;
	public FontSizeSet m_fontSizeSet3;
	public UnityEngine.UI.Text[] m_fontSize3ChangeObjects;
	public FontSizeSet m_fontSizeSet4;
	public UnityEngine.UI.Text[] m_fontSize4ChangeObjects;
	public FontSizeSet m_fontSizeSet5;
	public UnityEngine.UI.Text[] m_fontSize5ChangeObjects;
	public FontSizeSet m_fontSizeSet6;
	public UnityEngine.UI.Text[] m_fontSize6ChangeObjects;
	public FontSizeSet m_fontSizeSet7;
	public UnityEngine.UI.Text[] m_fontSize7ChangeObjects;

	/// <summary>
	/// Groups are applied in order. A Text listed in several font groups ends up with the font of
	/// the last one, so set 5 wins over set 1.
	/// </summary>
	public void ChangeAllFonts(eLanguages newLanguage)
	{
		ChangeFont(m_font1Set, m_font1ChangeObjects, newLanguage);
		ChangeFont(m_font2Set, m_font2ChangeObjects, newLanguage);
		ChangeFont(m_font3Set, m_font3ChangeObjects, newLanguage);
		ChangeFont(m_font4Set, m_font4ChangeObjects, newLanguage);
		ChangeFont(m_font5Set, m_font5ChangeObjects, newLanguage);

		ChangeFontSize(m_fontSizeSet1, m_fontSize1ChangeObjects, newLanguage);
		ChangeFontSize(m_fontSizeSet2, m_fontSize2ChangeObjects, newLanguage);
		ChangeFontSize(m_fontSizeSet3, m_fontSize3ChangeObjects, newLanguage);
		ChangeFontSize(m_fontSizeSet4, m_fontSize4ChangeObjects, newLanguage);
		ChangeFontSize(m_fontSizeSet5, m_fontSize5ChangeObjects, newLanguage);
		ChangeFontSize(m_fontSizeSet6, m_fontSize6ChangeObjects, newLanguage);
		ChangeFontSize(m_fontSizeSet7, m_fontSize7ChangeObjects, newLanguage);
}

	private void ChangeFontSize(FontSizeSet theFontSizeSet, UnityEngine.UI.Text[] changeObjects, eLanguages newLanguage)
	{
		if (theFontSizeSet != null)
		{
			int newSize = theFontSizeSet.m_fontSizeEnglish; // Start with English as a fall back
			// Languages with no case, English among them, keep the English size. Unlike
			// ChangeFont, a size of 0 stored for a language is applied as is and is not replaced
			// by the English value.
			switch (newLanguage)
			{
			case eLanguages.Japanese:	{newSize = theFontSizeSet.m_fontSizeJapanese;}; break;
				
			case eLanguages.Chinsese:	{newSize = theFontSizeSet.m_fontSizeChinese;}; break;
				
			case eLanguages.Russian:	{newSize = theFontSizeSet.m_fontSizeRussian;}; break;
			}
			for (int i=0; i<changeObjects.Length; i++)
			{
				changeObjects[i].fontSize = newSize;
			}
		}
	}
	
	private void ChangeFont(FontSet theFontSet, UnityEngine.UI.Text[] changeObjects, eLanguages newLanguage)
	{
		if (theFontSet != null)
		{
			Font newFont = null;
			switch (newLanguage)
			{
			case eLanguages.Japanese:	{newFont = theFontSet.m_fontJapanese;}; break;
				
			case eLanguages.Chinsese:	{newFont = theFontSet.m_fontChinese;}; break;
				
			case eLanguages.Russian:	{newFont = theFontSet.m_fontRussian;}; break;
			}
			// Covers both a language with no case and a set whose font for that language was never
			// assigned. For example, Russian with m_fontRussian empty gets m_fontEnglish.
			if (newFont == null)
			{
				newFont = theFontSet.m_fontEnglish; // Start with English as a fall back
			}
			for (int i=0; i<changeObjects.Length; i++)
			{
				changeObjects[i].font = newFont;
			}
		}
	}

	/// <summary>
	/// The checks compare only against the English entries, so they are meaningful after the texts
	/// have been set for English. Under any other language, every changed Text reports a mismatch.
	/// The set number in each error matches the field suffix, so setNum 3 means m_font3Set or
	/// m_fontSizeSet3.
	/// </summary>
	public void TestAllFonts()
	{
		Debug.Log("??????????? Testing Fonts for " + gameObject.name);
		TestFonts(m_font1Set, m_font1ChangeObjects, 1);
		TestFonts(m_font2Set, m_font2ChangeObjects, 2);
		TestFonts(m_font3Set, m_font3ChangeObjects, 3);
		TestFonts(m_font4Set, m_font4ChangeObjects, 4);
		TestFonts(m_font5Set, m_font5ChangeObjects, 5);

		TestSize(m_fontSizeSet1, m_fontSize1ChangeObjects, 1);
		TestSize(m_fontSizeSet2, m_fontSize2ChangeObjects, 2);
		TestSize(m_fontSizeSet3, m_fontSize3ChangeObjects, 3);
		TestSize(m_fontSizeSet4, m_fontSize4ChangeObjects, 4);
		TestSize(m_fontSizeSet5, m_fontSize5ChangeObjects, 5);
		TestSize(m_fontSizeSet6, m_fontSize6ChangeObjects, 6);
		TestSize(m_fontSizeSet7, m_fontSize7ChangeObjects, 7);
	}
	private void TestFonts(FontSet theFontSet, UnityEngine.UI.Text[] changeObjects, int setNum)
	{
		if (theFontSet != null)
		{
			Debug.Log("********** Testing fonts for " + theFontSet.m_fontEnglish.name);
			for (int i=0; i<changeObjects.Length; i++)
			{
				// Compares Font assets by reference. Each mismatch logs an error naming the group
				// and array index, and the loop carries on.
				if (changeObjects[i].font != theFontSet.m_fontEnglish)
				{
					Debug.LogError("Warning Font No Match - setNum " + setNum + " index " + i);
				}
			}
		}
	}
	private void TestSize(FontSizeSet theFontSizeSet, UnityEngine.UI.Text[] changeObjects, int setNum)
	{
		if (theFontSizeSet != null)
		{
			Debug.Log("********** Testing fonts for size " + theFontSizeSet.m_fontSizeEnglish);
			for (int i=0; i<changeObjects.Length; i++)
			{
				if (changeObjects[i].fontSize != theFontSizeSet.m_fontSizeEnglish)
				{
					Debug.LogError("Warning SIZE No Match - setNum " + setNum + " index " + i);
				}
			}
		}
	}
}

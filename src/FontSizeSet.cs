/*
 * Holds one font size per supported language for FontChanger.
 */
using UnityEngine;

public class FontSizeSet : MonoBehaviour 
{
	public int m_fontSizeEnglish;
	public int m_fontSizeChinese;
	public int m_fontSizeRussian;
	public int m_fontSizeJapanese;
}

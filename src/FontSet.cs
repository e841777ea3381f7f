/*
 * Holds one font per supported language for FontChanger to choose.
 */
using UnityEngine;

public class FontSet : MonoBehaviour 
{
	public Font m_fontEnglish;
	public Font m_fontChinese;
	public Font m_fontRussian;
	public Font m_fontJapanese;
}

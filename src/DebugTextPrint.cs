using UnityEngine;
using UnityEngine.UI;


public class DebugTextPrint : MonoBehaviour 
{
	
	public Text m_myHUDText; // Attach an UI > Text object here, via the editor
	private float m_timetoClear;
	public float updateInterval = 0.5f;
	public bool m_useFixedUpdate = true;
	
	void  Start()
	{
		if (m_myHUDText == null) 
		{
			Debug.Log("Debug Text Printneeds a Text component!");
			enabled = false;
			return;
		}
	}

	/// <summary>
	/// The text stays for the given seconds of unscaled time, so a paused timeScale does not hold
	/// it. A new call replaces the text and restarts the timer.
	/// </summary>
	public void PrintDebugText(string myText, float duration = 0.1f)
	{
		m_myHUDText.text = myText;
		m_timetoClear = Time.unscaledTime + duration;
	}

	/// <summary>
	/// Only one of FixedUpdate and Update clears the text, chosen by m_useFixedUpdate; while
	/// timeScale is 0 no FixedUpdate runs, so Update clears it.
	/// </summary>
	void FixedUpdate()
	{
		if (m_useFixedUpdate && (m_timetoClear < Time.unscaledTime))
		{
			m_myHUDText.text = string.Empty;
		}
	}

	void Update()
	{
		if ((!m_useFixedUpdate || (Time.timeScale == 0f)) && (m_timetoClear < Time.unscaledTime))
		{
			m_myHUDText.text = string.Empty;
		}
	}

}

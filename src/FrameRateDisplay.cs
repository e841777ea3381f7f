using UnityEngine;
using UnityEngine.UI;

using System;

public class FrameRateDisplay : MonoBehaviour
{
	public float updateInterval = 0.5F;
	private float accum   = 0; // FPS accumulated over the interval
	private int frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private DebugCheats m_debugCheats;
	private UnityEngine.UI.Text m_frameRateTextItem;

	void Start()
	{
		HUDManager theHUDManager = HUDManager.GetHudManager ();
		if ((theHUDManager == null) || (theHUDManager.m_frameRateDisplay == null))
		{
			Debug.Log("Framerate display can't find HUD framerate text item");
			enabled = false;
			return;
		}

		m_frameRateTextItem = theHUDManager.m_frameRateDisplay;
		
		timeleft = updateInterval;  
		
		GameObject theGameController = GameObject.FindGameObjectWithTag("GameController");
		m_debugCheats = theGameController.GetComponent<DebugCheats>();
	}


	void Update()
	{
		if (m_debugCheats.m_displayFramerate)
		{
			if(m_frameRateTextItem.enabled == false)
			{
				m_frameRateTextItem.enabled = true;
			}
			
			
			
			
			timeleft -= Time.unscaledDeltaTime;
			// Unscaled time, so the real frame rate shows at any timeScale, paused (0) too.
			accum += 1.0f/Time.unscaledDeltaTime;
			++frames;
			
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				float fps = accum/frames;
				string format = String.Format("{0:F2} FPS",fps);
				// Suffix marks vsync on or off, e.g. "59.94 FPSv" or "59.94 FPSn".
				if (QualitySettings.vSyncCount > 0)
				{
					format += "v";
				}
				else
				{
					format += "n";
				}
				
				//			Frame rate = 1/(seconds per frame) :  therefore: 
				//			30FPS = 0.033
				//			20FPS = 0.050
				//			10FPS = 0.1
				if (fps < 10)
				{
					m_frameRateTextItem.color = Color.red;
				}
				else if (fps < 30)
				{
					m_frameRateTextItem.color = Color.yellow;
				}
				else	
				{
					m_frameRateTextItem.color = Color.green;
				}
				
				m_frameRateTextItem.text = format;
		
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}
		else
		{
			// Enabled is only written when it actually changes.
			if (m_frameRateTextItem.enabled == true)
			{
				m_frameRateTextItem.enabled = false;
			}
		}
	}

}

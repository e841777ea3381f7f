/*
 * Answers whether each eye-tracking feature should be active and exposes the current gaze point
 * from the Tobii gaming API. Awake caches the saved settings, debug cheats, game input and main
 * camera, so every query needs Awake to have run. The feature checks all go through IsEnabled. It
 * requires the player setting, the cheat not disabling Tobii, a connected tracker and a recent
 * gaze sample, and each feature then adds its own saved setting.
 */
using UnityEngine;

public class TobiiManager : MonoBehaviour 
{
	private SavedSettings m_savedSettings;
	private GameInput m_gameInput;
	private DebugCheats m_debugCheats;
	void  Awake()
	{
		Debug.Log("Game is running on supported platform for Tobii.");

		GameObject theManager = GameObject.FindGameObjectWithTag("GameController");
		m_savedSettings = theManager.GetComponent<SavedSettings>();
		m_debugCheats = theManager.GetComponent<DebugCheats>();
		m_gameInput = GameInput.GetGameInput();
		m_cameraMain = Camera.main;
	}


	public bool	IsTobiiBuild()
	{
		bool answer = !m_debugCheats.m_disableTobii;

		return(answer);
	}
	
	public bool	TobiiConnected()
	{
		bool answer = false;
		
		answer = Tobii.Gaming.TobiiAPI.IsConnected;
		
		return(answer);
	}
	
	
	public bool	IsEnabled()
	{
		bool answer = false;
		
		if (m_savedSettings.m_tobiiOn && IsTobiiBuild() && Tobii.Gaming.TobiiAPI.IsConnected)
		{
			if (Tobii.Gaming.TobiiAPI.GetGazePoint().IsRecent())
			{
				answer = true;
			}
		}
		
		
		return(answer);
	}
	
	public bool DoTobiiAiming()
	{
		bool answer = false;
		
		if (IsEnabled() && m_savedSettings.m_tobiiAiming)
		{
			// Any camera-stick input, however small, turns gaze aiming off for that call, so
			// manual aiming takes priority.
			if ((m_gameInput.m_actionSet.moveCamera.Vector.x == 0.0f) && (m_gameInput.m_actionSet.moveCamera.Vector.y == 0.0f))
			{
				answer = true;
			}
		}
		
		
		
		return(answer);
	}
	
		
	public bool DoTobiiUsableObjectsGlow()
	{
		return(IsEnabled() && m_savedSettings.m_tobiiUseableGlow);
	}
	
	public bool DoTobiiLookAround()
	{
		bool answer = false;

		if (IsEnabled() && m_savedSettings.m_tobiiLookAround)
		{
			answer = true;
		}
		
		return(answer);
	}
	
	public bool DoTobiiSightCones()
	{
		bool answer = false;
		
		if (IsEnabled() && m_savedSettings.m_tobiiSightCones)
		{
			answer = true;
		}
		
		return(answer);
	}
	
	public bool DoTobiiCeilings()
	{
		bool answer = false;
		
		if (IsEnabled() && m_savedSettings.m_tobiiCeilings)
		{
			answer = true;
		}
		
		return(answer);

	}
	
	public bool DoTobiiCleanUI()
	{
		return(IsEnabled() && m_savedSettings.m_tobiiCleanUI);
	}
	
	
	
	
	
	
	public bool	IsValid()
	{
		return(Tobii.Gaming.TobiiAPI.GetGazePoint().IsValid);
	}
	
	public bool	IsRecent()
	{
		return(Tobii.Gaming.TobiiAPI.GetGazePoint().IsRecent());
	}
	
	public Vector2	GetGazePointGUI()
	{
		return(Tobii.Gaming.TobiiAPI.GetGazePoint().GUI);
	}
	
	public Vector2	GetGazePointScreen()
	{
		return(Tobii.Gaming.TobiiAPI.GetGazePoint().Screen);
	}
	
	public Vector2	GetGazePointViewport()
	{
		return(Tobii.Gaming.TobiiAPI.GetGazePoint().Viewport);
	}
	
	
	public bool	GazePointClose(Vector3 position, Renderer theRenderer)
	{
		bool answer = false;
		
		if (IsEnabled() && IsRecent() && theRenderer.isVisible)
		{
			// Viewport coordinates run from 0 to 1 across the screen. The conversion to Vector2
			// drops the z depth.
			Vector2 viewPortPositionXY = m_cameraMain.WorldToViewportPoint(position);
			Vector2 gazePointDifference = GetGazePointViewport() - viewPortPositionXY;
			
			// A squared distance below 0.025 means within about 0.158 viewport units. For example,
			// gaze (0.5,0.5) and object (0.6,0.6) differ by (-0.1,-0.1), which squares to 0.02, so
			// the object counts as close.
			if (gazePointDifference.sqrMagnitude < 0.025f)
			{
				answer = true;
			}
		}
		
		return(answer);
	}

	private Camera m_cameraMain;

}

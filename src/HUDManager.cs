using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HUDManager : MonoBehaviour
{
	public class MapMarker
	{
		public GameObject m_target;
		public string m_name;
	}

	public Text m_scriptText;
	public Image m_helpTextPromptImage;
	public Sprite[] m_helpTextPromptSprites;		// One per eHelpTextPrompt
	public float m_helpTextPromptDuration = 10.0f;
	public Image m_conversationHeadImage;
	public Text m_trunkText;
	public Text m_frameRateDisplay;

	public Color m_friendlyMarkerColor = Color.green;

	public Sprite m_spriteXPSButton;
	public Sprite m_spriteCirclePSButton;
	public Sprite m_spriteKeyboardSpace;
	public Sprite m_spriteKeyboardEsc;

	[HideInInspector]
	public float mv_inventoryLastActive;
	[HideInInspector]
	public List<MapMarker> mv_mapMarkers = new List<MapMarker>();

	private float mv_scriptTextEndTime;
	private bool mv_scriptTextIsTutorial;
	private float mv_helpTextPromptEndTime;

	public static HUDManager GetHudManager()
	{
		GameObject theGameObject = GameObject.FindGameObjectWithTag("UISystem");
		HUDManager answerManager = theGameObject.GetComponent<HUDManager>();

		return(answerManager);
	}

	void Update()
	{
		if ((m_scriptText.text != string.Empty) && (mv_scriptTextEndTime < Time.time))
		{
			m_scriptText.text = string.Empty;
		}

		if (m_helpTextPromptImage.enabled && (mv_helpTextPromptEndTime < Time.time))
		{
			m_helpTextPromptImage.enabled = false;
		}
	}

	// Shows the text until the duration runs out; a new call replaces it. Tutorial text is not
	// cleared by ResetSubtitles, script text standing in for a voice is.
	public void DisplayScriptText(string theText, float duration, bool isTutorialText)
	{
		m_scriptText.text = theText;
		mv_scriptTextEndTime = Time.time + duration;
		mv_scriptTextIsTutorial = isTutorialText;
	}

	public void ResetSubtitles()
	{
		if (!mv_scriptTextIsTutorial)
		{
			m_scriptText.text = string.Empty;
		}
	}

	public void SetHelpTextPrompt(eHelpTextPrompt helpTextPrompt)
	{
		m_helpTextPromptImage.sprite = m_helpTextPromptSprites[(int)helpTextPrompt];
		m_helpTextPromptImage.enabled = true;
		mv_helpTextPromptEndTime = Time.time + m_helpTextPromptDuration;
	}

	public void ShowConversationHead(Sprite headSprite)
	{
		m_conversationHeadImage.sprite = headSprite;
		m_conversationHeadImage.enabled = true;
	}

	public void CloseConversationHead()
	{
		m_conversationHeadImage.enabled = false;
	}

	public bool IsTrunkTextVisible()
	{
		return m_trunkText.enabled;
	}

	// Each object gets one marker; a second request for the same object is refused.
	public bool AddMapMarker(GameObject target, string markerName, Color markerColor, eMapMarkerSize mapMarkerSize, bool randomizePosition)
	{
		foreach (MapMarker marker in mv_mapMarkers)
		{
			if (marker.m_target == target)
			{
				return false;
			}
		}

		MapMarker newMarker = new MapMarker();
		newMarker.m_target = target;
		newMarker.m_name = markerName;
		mv_mapMarkers.Add(newMarker);
		Debug.Log("HUDManager: map marker added for " + markerName);

		return true;
	}

	// The dialog box asks for the PlayStation button sprites; on PC those are the ones shown for
	// a controller, so the sprite comes back as given.
	public Sprite ConvertThisSpriteToRightConsole(Sprite sprite, bool isButton, bool isController)
	{
		return sprite;
	}
}

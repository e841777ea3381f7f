using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	public class FadeInfo
	{
		public eFadeType mv_fadeType = eFadeType.None;
		public float mv_alpha = 0.0f;

		public eFadeType GetCurrentFadeType()
		{
			return mv_fadeType;
		}

		public float GetCurrentFadeAlpha()
		{
			return mv_alpha;
		}
	}

	public Image m_blackFadeImage;

	private FadeInfo mv_fadeInfo = new FadeInfo();
	private float mv_fadeStartAlpha;
	private float mv_fadeStartTime;
	private float mv_fadeDuration;

	public FadeInfo GetFadeInfo()
	{
		return mv_fadeInfo;
	}

	// Fades the black image from its current alpha to black (FadeToBlack) or clear (FadeFromBlack)
	// over the duration in unscaled time. When the fade ends the type goes back to None.
	public void StartFade(eFadeType fadeType, float duration)
	{
		mv_fadeInfo.mv_fadeType = fadeType;
		mv_fadeStartAlpha = mv_fadeInfo.mv_alpha;
		mv_fadeStartTime = Time.unscaledTime;
		mv_fadeDuration = duration;
	}

	void Update()
	{
		if (mv_fadeInfo.mv_fadeType != eFadeType.None)
		{
			float progress = 1.0f;
			if (mv_fadeDuration > 0.0f)
			{
				progress = Mathf.Clamp((Time.unscaledTime - mv_fadeStartTime) / mv_fadeDuration, 0.0f, 1.0f);
			}

			float targetAlpha = (mv_fadeInfo.mv_fadeType == eFadeType.FadeToBlack) ? 1.0f : 0.0f;
			mv_fadeInfo.mv_alpha = Mathf.Lerp(mv_fadeStartAlpha, targetAlpha, progress);

			Color fadeColor = m_blackFadeImage.color;
			fadeColor.a = mv_fadeInfo.mv_alpha;
			m_blackFadeImage.color = fadeColor;

			if (progress >= 1.0f)
			{
				mv_fadeInfo.mv_fadeType = eFadeType.None;
			}
		}
	}
}

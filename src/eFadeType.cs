/// <summary>
/// Direction of UIController's fade; None when no fade is running.
/// </summary>
public enum eFadeType
{
	None,
	FadeToBlack,
	FadeFromBlack
}

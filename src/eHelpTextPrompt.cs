/// <summary>
/// Help text prompts, with ViewMode as the single value.
/// </summary>
public enum eHelpTextPrompt
{
	ViewMode
}

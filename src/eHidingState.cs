/// <summary>
/// Hiding steps: CompleteHide sets Hidden, CompleteUnhide returns to NotHiding.
/// </summary>
public enum eHidingState
{
	NotHiding,
	StartHide,
	Hidden,
	StartUnhide
}

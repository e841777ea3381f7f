/// <summary>
/// States for PlayerInventory.SetSecondaryObjective; Completed is the only value.
/// </summary>
public enum eSetObjectiveState
{
	Completed
}

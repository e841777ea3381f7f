/// <summary>
/// The player's secondary objectives; an NPC's meet objective is one of these.
/// </summary>
public enum PPObjectives
{
	unset,
	MeetAlex
}

/// <summary>
/// Names of the NPCs; unset for an NPC without a name (no map marker, no achievements).
/// </summary>
public enum NPCName
{
	unset,
	Alex,
	Isaac,
	Rebecca
}

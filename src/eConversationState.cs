/// <summary>
/// Where an NPC's conversation with the player stands. count means "leave it unchanged" in
/// BTVChangeAIState.
/// </summary>
public enum eConversationState
{
	HasntTalked,
	FirstTime,
	Spoke,
	TalkAgain,
	ConversationChoice,
	Returning,
	count
}

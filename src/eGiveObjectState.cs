/// <summary>
/// State of an object, the guns or the join-cult option an NPC wants. NotSet means "leave it
/// unchanged" in BTVChangeAIState.
/// </summary>
public enum eGiveObjectState
{
	unset,
	NotGiven,
	Given,
	GivenDiscussed,
	NotSet
}

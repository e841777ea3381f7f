/// <summary>
/// Tutorial text blocks; the values index SavedSettings.m_tutorialCompleted and
/// mv_tutorialBlockCompleted.
/// </summary>
public enum eTutorialTextBlocks
{
	Aim,
	Sprint,
	SightCones,
	LookAtMap,
	ThrowRock
}

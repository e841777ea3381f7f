/// <summary>
/// Tutorial text blocks separate from eTutorialTextBlocks; both enums have five.
/// </summary>
public enum eTobiiTutorialTextBlocks
{
	ExtendedView,
	RevealBuilding,
	Highlight,
	SightCones,
	Aim
}

/// <summary>
/// Skin shade stored in PlayerCharSetup, which starts at Light.
/// </summary>
public enum ePlayerSkinShade
{
	Light,
	Medium,
	Dark
}

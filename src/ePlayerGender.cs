/// <summary>
/// Player gender stored in PlayerCharSetup, which starts at Male.
/// </summary>
public enum ePlayerGender
{
	Male,
	Female
}

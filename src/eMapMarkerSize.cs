/// <summary>
/// The two sizes a map marker can take: small or big.
/// </summary>
public enum eMapMarkerSize
{
	small,
	big
}

/// <summary>
/// Ammo kinds, indexing PlayerInventory.mv_gunAmmoCurrent, which Awake sizes to their count.
/// </summary>
public enum eGunAmmoTypes
{
	PistolBullets,
	RifleBullets,
	ShotgunShells,
	SilencedDarts,
	TranqDarts
}

/// <summary>
/// Names of the inventory objects (InventoryObject.m_objectNameEnum), turned into text by
/// PPStrings.GetInventoryObjectNameString.
/// </summary>
public enum eInventoryObjectName
{
	unset,
	Note,
	Rock,
	Pistol,
	Rifle,
	Shotgun,
	DartGun,
	TranqRifle
}

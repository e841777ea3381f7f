/// <summary>
/// One inventory place: the object, how many of it, and whether it is in hand.
/// </summary>
[System.Serializable]
public class InventoryObjectSlot
{
	public InventoryObject m_object;
	public int m_slotQuantity = 1;
	public bool m_equipped = false;
}

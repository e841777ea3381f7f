using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the player carries: objects in slots, notes read, the gun in hand and ammo per type.
/// Wanted objects (prefabs on NPCs) are matched to held ones by their name enum.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
	public InventoryObjectSlot[] m_playerChosenInventorySets;	// Start items the player may pick once unlocked

	[HideInInspector]
	public List<InventoryObjectSlot> mv_inventorySlots = new List<InventoryObjectSlot>();
	[HideInInspector]
	public List<InventoryObject> mv_notes = new List<InventoryObject>();
	[HideInInspector]
	public GunInHand mv_myGun = null;
	[HideInInspector]
	public int[] mv_gunAmmoCurrent;				// Indexed by eGunAmmoTypes
	[HideInInspector]
	public int mv_friendlyMapMarkersAddedCount = 0;
	[HideInInspector]
	public bool mv_hasIsaacRebeccaMap = false;
	[HideInInspector]
	public Dictionary<PPObjectives, eSetObjectiveState> mv_secondaryObjectives = new Dictionary<PPObjectives, eSetObjectiveState>();

	void Awake()
	{
		mv_gunAmmoCurrent = new int[System.Enum.GetValues(typeof(eGunAmmoTypes)).Length];
	}

	private InventoryObjectSlot FindSlot(InventoryObject theObject)
	{
		return mv_inventorySlots.Find(slot => slot.m_object.m_objectNameEnum == theObject.m_objectNameEnum);
	}

	private InventoryObject FindNote(InventoryObject theObject)
	{
		return mv_notes.Find(note => note.m_objectNameEnum == theObject.m_objectNameEnum);
	}

	public bool HasObjectAnywhere(InventoryObject theObject)
	{
		return (GetActualInventoryObject(theObject) != null);
	}

	/// <summary>
	/// The player's own instance of the object, from the slots or the notes; null if not held.
	/// </summary>
	public InventoryObject GetActualInventoryObject(InventoryObject theObject)
	{
		InventoryObjectSlot slot = FindSlot(theObject);
		if (slot != null)
		{
			return slot.m_object;
		}
		return FindNote(theObject);
	}

	/// <summary>
	/// Takes one of the object, or its whole stack; an object taken from the hand leaves it empty.
	/// </summary>
	public void RemoveInventoryObject(InventoryObject theObject, bool removeWholeStack)
	{
		InventoryObjectSlot slot = FindSlot(theObject);
		if (slot != null)
		{
			slot.m_slotQuantity--;
			if (removeWholeStack || (slot.m_slotQuantity <= 0))
			{
				mv_inventorySlots.Remove(slot);
				if (slot.m_object == mv_myGun)
				{
					mv_myGun = null;
				}
			}
		}
		else
		{
			mv_notes.Remove(FindNote(theObject));
		}
	}

	public bool HasAnyGun()
	{
		return mv_inventorySlots.Exists(slot => slot.m_object.IsGun());
	}

	public bool HasPistol()
	{
		return ((mv_myGun != null) && mv_myGun.IsPistol());
	}

	public bool HasPoisonDart()
	{
		return ((mv_myGun != null) && mv_myGun.IsPoisonDart());
	}

	public void RemoveAllGuns()
	{
		mv_inventorySlots.RemoveAll(slot => slot.m_object.IsGun());
		mv_myGun = null;
	}

	public bool HasTargetSpecificMarker()
	{
		return mv_inventorySlots.Exists(slot => slot.m_object.m_isTargetSpecificMarker);
	}

	public void SetSecondaryObjective(PPObjectives objective, eSetObjectiveState state)
	{
		mv_secondaryObjectives[objective] = state;
		Debug.Log("Secondary objective " + objective + " " + state);
	}

	public void GiveIsaacRebeccaMap()
	{
		mv_hasIsaacRebeccaMap = true;
	}

	/// <summary>
	/// The strongest multiplier among the objects held, 1 with none.
	/// </summary>
	public float GetSubdueMultiplier()
	{
		float multiplier = 1f;
		foreach (InventoryObjectSlot slot in mv_inventorySlots)
		{
			multiplier = Mathf.Max(multiplier, slot.m_object.m_subdueMultiplier);
		}
		return multiplier;
	}
}

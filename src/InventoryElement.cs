/*
 * Drives one inventory row of the UI: a label, an item image and an equipped marker.
 * SetInventoryItem fills the label from localized strings, appending an ammo count for guns or a
 * stack count for other items. It then sets the image and shows the row.
 */
using UnityEngine;

using UnityEngine.UI;

public class InventoryElement
{
	public Text 	m_text;
	public Image 	m_image;
	public Image 	m_equipIcon;
	
	/// <summary>
	/// The equip icon follows only the equipped flag, so hiding a row with the default argument
	/// also hides its icon.
	/// </summary>
	public void SetInventoryElementActive(bool activeState, bool equipped = false) 
	{
		m_text.gameObject.SetActive(activeState); 
		m_image.gameObject.SetActive(activeState);
		m_equipIcon.gameObject.SetActive(equipped);
	}
	/// <summary>
	/// Empties the label and sprite without changing which parts are shown.
	/// </summary>
	public void Clear()
	{
		m_text.text = string.Empty;
		m_image.sprite = null;
	}
	public void SetInventoryItem(InventoryObjectSlot inventoryObject, PlayerInventory playerInventory, PPStrings ppStrings)
	{
		m_text.text = ppStrings.GetInventoryObjectNameString(inventoryObject.m_object.m_objectNameEnum);
		if (inventoryObject.m_object.IsGun())
		{
			GunInHand theGun = (GunInHand)inventoryObject.m_object;
			int ammoCount = 0;
			string ammoName; 
			// The first matching gun type wins. Each branch reads the player's current ammo for
			// that type, indexed by the ammo enum, and uses the singular word only for a count of
			// exactly 1. For example, 1 rifle round gives BULLET, while 0 or 2 give BULLETS.
			if (theGun.IsRifle())
			{
				ammoCount = playerInventory.mv_gunAmmoCurrent[(int)eGunAmmoTypes.RifleBullets];
				ammoName = ppStrings.BULLETS;
				if (ammoCount == 1)
				{
					ammoName = ppStrings.BULLET;
				}
			}
			else if (theGun.IsShotgun())
			{
				ammoCount = playerInventory.mv_gunAmmoCurrent[(int)eGunAmmoTypes.ShotgunShells];
				ammoName = ppStrings.SHELLS;
				if (ammoCount == 1)
				{
					ammoName = ppStrings.SHELL;
				}
			}
			else if (theGun.IsPoisonDart())
			{
				ammoCount = playerInventory.mv_gunAmmoCurrent[(int)eGunAmmoTypes.SilencedDarts];
				ammoName = ppStrings.DARTS;
				if (ammoCount == 1)
				{
					ammoName = ppStrings.DART;
				}
			}
			else if (theGun.IsTranqRifleDart())
			{
				ammoCount = playerInventory.mv_gunAmmoCurrent[(int)eGunAmmoTypes.TranqDarts];
				ammoName = ppStrings.DARTS;
				if (ammoCount == 1)
				{
					ammoName = ppStrings.DART;
				}
			}
			else if (theGun.IsPistol())
			{
				ammoCount = playerInventory.mv_gunAmmoCurrent[(int)eGunAmmoTypes.PistolBullets];
				ammoName = ppStrings.BULLETS;
				if (ammoCount == 1)
				{
					ammoName = ppStrings.BULLET;
				}
			}
			else 
			{
				Debug.LogError("Un-implemented ammo type!");
				ammoName = ppStrings.BULLETS;
			}
			// Guns always get the ammo suffix, even at 0. Other items get a count only when the
			// slot holds more than one, so a quantity of 3 appends " (x3)".
			m_text.text += (" (" + ammoCount + " " + ammoName + ")");
		}
		else if (inventoryObject.m_slotQuantity > 1)
		{
			//  not a gun
			m_text.text += (" (x" + inventoryObject.m_slotQuantity + ")");
		}
		
		m_image.sprite = inventoryObject.m_object.m_sprite;
		m_image.color = inventoryObject.m_object.m_spriteColor;
		
		SetInventoryElementActive(true, inventoryObject.m_equipped);
	}
	public void SetColor(Color newColor)
	{
		m_text.color = newColor;
	}
}

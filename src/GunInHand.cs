using UnityEngine;

/// <summary>
/// A gun the player can hold; its kind follows the ammo it takes.
/// </summary>
public class GunInHand : InventoryObject
{
	public eGunAmmoTypes m_ammoType = eGunAmmoTypes.PistolBullets;
	public GameObject m_shotEffect = null;		// Muzzle flash, shown while a shot plays

	public override bool IsGun()
	{
		return true;
	}

	public bool IsPistol()
	{
		return (m_ammoType == eGunAmmoTypes.PistolBullets);
	}

	public bool IsRifle()
	{
		return (m_ammoType == eGunAmmoTypes.RifleBullets);
	}

	public bool IsShotgun()
	{
		return (m_ammoType == eGunAmmoTypes.ShotgunShells);
	}

	public bool IsPoisonDart()
	{
		return (m_ammoType == eGunAmmoTypes.SilencedDarts);
	}

	public bool IsTranqRifleDart()
	{
		return (m_ammoType == eGunAmmoTypes.TranqDarts);
	}

	public void DeactiviateShotEffects()
	{
		if (m_shotEffect != null)
		{
			m_shotEffect.SetActive(false);
		}
	}

	public Vector3 GetShootOrigin()
	{
		return transform.position;
	}
}

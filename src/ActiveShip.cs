/*
 * Player ship body that snaps to the input position every physics step and keeps at most one
 * weapon child active. currentWeapon returns the PlayerWeapons component of the Weapons entry at
 * PreferedWeapon. EnablePreferredWeapon turns all weapons off while the debug switch disables
 * player weapons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveShip : CachedMonoBehaviour
{
    public List<GameObject> Weapons;
    public int PreferedWeapon { get; set; }
    public PlayerWeapons currentWeapon { get { return Weapons[PreferedWeapon].GetComponent<PlayerWeapons>(); } }

    private void FixedUpdate()
    {
        transform.position = PlayerInputs.Instance.CurrentPlayerPosition;
    }

    /// <summary>
    /// An index outside 0..Count-1 matches no entry, so every weapon ends up disabled.
    /// </summary>
    public void SetWeapon(int p_weapon)
    {
        for (int i = 0; i < Weapons.Count; ++i)
        {
            Weapons[i].SetActive(i == p_weapon);
        }
    }
    public void DisableWeapons()
    {
        for (int i = 0; i < Weapons.Count; ++i)
        {
            Weapons[i].SetActive(false);
        }
    }

    public void EnablePreferredWeapon()
    {
        if (DebugMode.Instance.PlayerWeaponsEnabled == false)
        {
            DisableWeapons();
        }
        else
        {
            SetWeapon(PreferedWeapon);
        }
    }
}

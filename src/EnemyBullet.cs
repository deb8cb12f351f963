using UnityEngine;

/// <summary>
/// Marks a projectile as an enemy bullet and tells whether player weapons can destroy it.
/// </summary>
public class EnemyBullet : MonoBehaviour {
	/**
	 * Si une boule d'énergie est anotée en tant que EnemyBullet, il ne faut pas PlayerWeaponReactif. 
	 * Ex: boule d'énergie d'OldBossDrifter. 
	 * */
	[Header("Destruction par les armes du joueur")]
	public bool PlayerWeaponReactif = true;
}

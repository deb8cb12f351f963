/*
 * Holds a player bullet's damage and whether it is destroyed on impact.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour 
{
	public int Damage;
	public bool DestroyUponImpact;
}

/*
 * Serializable struct holding three ints: planet, zone and blocTarget.
 */
using UnityEngine;

[System.Serializable]
public struct BossData
{
	public int planet, zone, blocTarget;
}

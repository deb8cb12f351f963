/*
 * Per-world record: an unlock flag, two int arrays and a star total.
 */
using UnityEngine;

public struct WorldData
{
	public bool unlocked;
	
	public int[] higherZone;
	
	public int[] stars;
	
	public int totalStars;
}

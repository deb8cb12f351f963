/*
 * Converts beats to seconds and back, so 8 at 120 bpm gives 8.
 */
using UnityEngine;

public partial class MusicalTime
{
	public static float ToBeats(float p_time, float p_bpm)
	{
		return p_bpm* ToSeconds(p_time, p_bpm)/60;
	}
}

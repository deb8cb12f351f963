using UnityEngine;

public class MusicalTime
{
	/// <summary>
	/// Worked example: p_time 16 at 120 bpm gives 3600*16/1920 = 30 seconds.
	/// </summary>
	public static float ToSeconds(float p_time, float p_bpm)
	{
		return 60 * 60 * p_time/(p_bpm * 16);
	}
	public static float ToBeats(float p_time, float p_bpm)
	{
		return p_bpm* ToSeconds(p_time, p_bpm)/60;
	}
}

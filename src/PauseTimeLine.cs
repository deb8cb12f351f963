/*
 * Pauses the Director's timeline as soon as it is enabled, then destroys itself.
 */
using UnityEngine;

public class PauseTimeLine : TutoSpawner
{
	public override void OnEnable()
	{
		Director.Instance.pauseTimeline();
		autoDestroy ();
	}
}

/*
 * Turns player weapons on through DebugMode after the base enable setup.
 */
using UnityEngine;

public class TutoPhase03_1 : TutoSpawner {

	public override void OnEnable()
    {
        base.OnEnable();

        DebugMode.Instance.PlayerWeaponsEnabled = true;
    }
}

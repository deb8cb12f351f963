/*
 * Shows the hand at offset (0, 120) after the base enable setup.
 */
using UnityEngine;

public class TutoPhase02_3 : TutoSpawner {

    public override void OnEnable()
    {
        base.OnEnable();

        showHand(new Vector3(0f, 120f, 0f));
    }
}

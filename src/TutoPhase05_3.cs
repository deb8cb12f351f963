/*
 * Shows a hand and enables player input; the first press unsubscribes, hides the hand, resumes the
 * timeline and disposes of the phase.
 */
using UnityEngine;

public class TutoPhase05_3 : TutoSpawner {
    public override void OnEnable() {
        base.OnEnable();

        PlayerInputs.Instance.InputInterpreter.SubscribeMouseDown(new MouseInputInterpreter.MouseDownHandler(onMouseDown));
        showHand(new Vector3(0f, -80f, 0f));
        setPlayerInteraction(true);
    }

    public void onMouseDown(Vector2 v) {
        hideHand();
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseDown(new MouseInputInterpreter.MouseDownHandler(onMouseDown));
        setTimeLinePaused(false);
        autoDestroy();
    }
}

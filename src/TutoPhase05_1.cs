/*
 * If the player is already pressing when the phase starts, it shows a hand and waits for the
 * release. Otherwise it finishes at once. Finishing resumes the timeline, disables player input
 * and disposes of the phase.
 */
using UnityEngine;

public class TutoPhase05_1 : TutoSpawner {
    public override void OnEnable() {
        base.OnEnable();

        if (PlayerInputs.Instance.MouseDownFlag) {
            PlayerInputs.Instance.InputInterpreter.SubscribeMouseUp(new MouseInputInterpreter.MouseUpHandler(onMouseUp));
            showHand(new Vector3(0f, -120f, 0f));
        } else {
            nextPhase();
        }
    }

    public void onMouseUp(Vector2 v) {
        hideHand();
        // A new delegate to the same method on the same instance compares equal, so this removes
        // the handler added in OnEnable.
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseUp(new MouseInputInterpreter.MouseUpHandler(onMouseUp));
        this.nextPhase();
    }

    private void nextPhase() {
        setTimeLinePaused(false);
        setPlayerInteraction(false);
        autoDestroy();
    }
}

/*
 * Waits for the release of a press that was already held when the phase started, showing a hand
 * meanwhile. If nothing is held, it finishes at once. Finishing resumes the timeline, disables
 * input, adds a bomb and disposes of the phase.
 */
using UnityEngine;

public class TutoPhase08_1 : TutoSpawner {
    public override void OnEnable() {
        base.OnEnable();

        if (PlayerInputs.Instance.MouseDownFlag) {
            PlayerInputs.Instance.InputInterpreter.SubscribeMouseUp(new MouseInputInterpreter.MouseUpHandler(onMouseUp));
            showHand(new Vector3(0f, -120f, 0f));
        } else {
            this.nextPhase();
        }
    }

    public void onMouseUp(Vector2 v) {
        hideHand();
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseUp(new MouseInputInterpreter.MouseUpHandler(onMouseUp));
        this.nextPhase();
    }

    public void nextPhase() {
        setTimeLinePaused(false);
        setPlayerInteraction(false);
        InGameUIEventHandler.Instance.bomb.addBomb(true);
        autoDestroy();
    }
}

/*
 * Disables the ship selector and shows a hand. On each press, once the bomb reports itself
 * unavailable, it restores input, the timeline and the selector, then disposes of itself.
 */
using UnityEngine;

public class TutoPhase08_2 : TutoSpawner {
    public override void OnEnable() {
        base.OnEnable();

        PlayerInputs.Instance.InputInterpreter.SubscribeMouseDown(new MouseInputInterpreter.MouseDownHandler(onMouseDown));
        ShipSelector.Instance.setActive(false);
        showHand(new Vector3(0f, -120f, 0f));
    }

    public void onMouseDown(Vector2 v) {
        if (!InGameUIEventHandler.Instance.bomb.available) {
            PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseDown(new MouseInputInterpreter.MouseDownHandler(onMouseDown));
            nextPhase();
        }
    }

    public void nextPhase() {
        hideHand();
        setPlayerInteraction(true);
        setTimeLinePaused(false);
        ShipSelector.Instance.setActive(true);
        autoDestroy();
    }
}

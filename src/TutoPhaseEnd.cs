/*
 * Ends the tutorial by marking the game ended, forcing the director active and showing the
 * good-job screen.
 */
using UnityEngine;

public class TutoPhaseEnd : TutoSpawner {
    public override void OnEnable() {
        base.OnEnable();

        Director.Instance.isGameEnded = true;
        Director.Instance.forceActiveState();
        GoodJobUI.Instance.showGoodJob();
    }
}

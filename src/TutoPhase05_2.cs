/*
 * Shows three hands, one per ship slot, and listens for mouse holds. A hold while a ship is
 * selected removes that ship's hand. Once all three hands are gone, the phase unsubscribes,
 * resumes the timeline and disposes of itself.
 */
using UnityEngine;

public class TutoPhase05_2 : TutoSpawner {
    private int _handsLeft = 3;
    private GameObject[] _hands = new GameObject[3];
    /// <summary>
    /// Local x positions for the three hands, scaled horizontally by _scale for the screen's
    /// aspect.
    /// </summary>
    private readonly int[] X_POS = new int[3]{ -65, 55, 175 };
    
    public override void OnEnable() {
        base.OnEnable();

        _handsLeft = _hands.Length;
        PlayerInputs.Instance.InputInterpreter.SubscribeMouseHold(new MouseInputInterpreter.MouseHoldHandler(onMouseHold));
        showHands();
    }

    public void showHands() {
        Vector3 vector;
        for(int i = 0; i < _hands.Length; i++) {
            vector = new Vector3(X_POS[i], -250f, 0f);
            vector.Scale(this._scale);
            
            _hands[i] = Instantiate(tutoHand) as GameObject;
            _hands[i].transform.parent = InGameUIEventHandler.Instance.transform;
            _hands[i].transform.localPosition = vector;
            _hands[i].transform.localScale = Vector3.one;
        }
    }

    public void onMouseHold(Vector2 v) {
        // Selection 0 is ignored, and selections 1..3 map to hands 0..2, so selection 2 removes
        // the hand at x 55.
        int type = ShipSelector.Instance.currentSelected;
		if(type == 0)
			return;
		type--;
		
		// The null check means holding the same ship again does not count twice toward the three.
		if(this._hands[type] != null) {
			Destroy(_hands[type]);
			_hands[type] = null;

			_handsLeft--;

			if(_handsLeft == 0) {
				nextPhase();
			}
		}
    }

    public void nextPhase() {
        PlayerInputs.Instance.InputInterpreter.UnsubscribeMouseHold(new MouseInputInterpreter.MouseHoldHandler(onMouseHold));
        setTimeLinePaused(false);
        autoDestroy();
    }
}

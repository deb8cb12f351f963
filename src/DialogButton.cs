using UnityEngine;

/// <summary>
/// A button of a DialogBox; a click hands it to its handler, which acts on its type.
/// </summary>
public class DialogButton : MonoBehaviour {

	public interface ButtonEvent {
		void OnPress(DialogButton button);
	}

	public enum buttonType {
		DIALOGUE_CLOSE,
		DIALOGUE_VALID,
		DIALOGUE_YES,
		DIALOGUE_NO,
		DIALOGUE_ASK,
		DIALOGUE_NEWS,
	}

	public buttonType type;
	public ButtonEvent handler;

	// sent by NGUI
	void OnClick(){
		if(handler != null)
			handler.OnPress(this);
	}
}

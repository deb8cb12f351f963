/*
 * Demo controller: it makes itself the press handler of each assigned DialogButton, sets up the
 * DialogBox as an ask-for-rate prompt in Start and opens it, then closes the box when buttons
 * report presses.
 */
using UnityEngine;

public class DialogBoxDemoControlScript : MonoBehaviour , DialogButton.ButtonEvent
{

	public DialogBox dialbox;
	
	public DialogButton[] buttons;
	
	/// <summary>
	/// Reached through the handler set in Start. Most types close the box, but DIALOGUE_VALID
	/// closes it only for a TYPE_VALID box, and DIALOGUE_NEWS does nothing.
	/// </summary>
	void DialogButton.ButtonEvent.OnPress(DialogButton button)
	{
		switch(button.type)
		{
		case DialogButton.buttonType.DIALOGUE_CLOSE: dialbox.close(); break;
		case DialogButton.buttonType.DIALOGUE_VALID: if(dialbox.type == DialogBox.DialogType.TYPE_VALID) dialbox.close(); break;
		case DialogButton.buttonType.DIALOGUE_YES: dialbox.close(); break;
		case DialogButton.buttonType.DIALOGUE_NO: dialbox.close(); break;		
		case DialogButton.buttonType.DIALOGUE_ASK: dialbox.close(); break;
		case DialogButton.buttonType.DIALOGUE_NEWS:break;
		}
	}
	
	
	// Use this for initialization
	void Start () {


		
		foreach (DialogButton button in buttons)  
		{
			// Empty slots in the inspector array are skipped rather than assigned.
			if(button == null) continue;
			button.handler = this;
		}
		dialbox.type = DialogBox.DialogType.TYPE_ASK4RATE;
		dialbox.isFirstAskForRate = true;
		dialbox.setPromptTexts("Yes","No");
		dialbox.noAskText = "Don't remind me !";
		dialbox.titleText = "Titre de la Box";
		dialbox.contentText = "Ceci est le texte contenu dans la dialbox. Il peut etre plus long et à ce moment, il y aura un scroll fait automatiquement.";
		dialbox.open();

	}

	
	// Update is called once per frame

	void Update () {
		
	}
}

using UnityEngine;

/// <summary>
/// A box with a title, a text and the buttons of its type, shown through NGUI labels. Texts set
/// before open() are shown by open().
/// </summary>
public class DialogBox : MonoBehaviour {

	public enum DialogType {
		TYPE_VALID,
		TYPE_ASK4RATE,
	}

	public DialogType type = DialogType.TYPE_VALID;
	// the first ask for a rate has no "don't ask again" button
	public bool isFirstAskForRate = false;

	public string titleText = "";
	public string contentText = "";
	public string noAskText = "";
	string yesText = "";
	string noText = "";

	public UILabel title;
	public UILabel content;
	public UILabel yesLabel;
	public UILabel noLabel;
	public UILabel noAskLabel;

	public GameObject validButton;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject noAskButton;

	public void setPromptTexts(string yes, string no){
		yesText = yes;
		noText = no;
	}

	public void open(){
		title.text = titleText;
		content.text = contentText;
		yesLabel.text = yesText;
		noLabel.text = noText;
		noAskLabel.text = noAskText;

		bool ask = type == DialogType.TYPE_ASK4RATE;
		validButton.SetActive(!ask);
		yesButton.SetActive(ask);
		noButton.SetActive(ask);
		noAskButton.SetActive(ask && !isFirstAskForRate);
		gameObject.SetActive(true);
	}

	public void close(){
		gameObject.SetActive(false);
	}
}

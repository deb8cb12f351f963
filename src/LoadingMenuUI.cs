/*
 * Shows a loading overlay of a background texture and a label, each with its own transition, and
 * changes scene once the label has finished appearing. show records the target scene. onFinish
 * passes it to LoadingUI through its static field, then loads the "Loading" scene.
 */
using UnityEngine;

public class LoadingMenuUI : MonoBehaviour {
	public TransitionWidget bgTrans;
	public TransitionWidget labelTrans;
	
	private LoadingUI.NextScene _nextScene;
	private static LoadingMenuUI _instance;
	public static LoadingMenuUI Instance{
		get{
			return _instance;
		}
	}
	
	void Awake(){
		_instance=this;
		gameObject.SetActive(false);
	}

	public void show(LoadingUI.NextScene nextScene){
		_nextScene=nextScene;
		gameObject.SetActive(true);
		// On show, the background starts at once and the label 0.3 s later. hide reverses that
		// order.
		bgTrans.GetComponent<TweenAlpha>().delay=0;
		bgTrans.ComeIn();
		labelTrans.GetComponent<TweenAlpha>().delay=0.3f;
		labelTrans.ComeIn();
	}
	public void hide(){
		gameObject.SetActive(true);
		bgTrans.GetComponent<TweenAlpha>().delay=0.3f;
		bgTrans.SetToEnd();
		bgTrans.Leave();
		labelTrans.GetComponent<TweenAlpha>().delay=0;
		labelTrans.SetToEnd();
		labelTrans.Leave();
	}
	public void setToEnd(){
		gameObject.SetActive(true);
		bgTrans.SetToEnd();
		bgTrans.GetComponent<UITexture>().alpha=1;
		labelTrans.SetToEnd();
		labelTrans.GetComponent<UILabel>().alpha=1;
	}
	public void onFinish(TransitionWidget trans){
		if(trans.gameObject.name=="Label" && trans.IsPlayed){
			LoadingUI.nextScene=_nextScene;
			Application.LoadLevel("Loading");
		}
		// The background finishing its leave turns the overlay off.
		if(trans.gameObject.name=="Texture" && !trans.IsPlayed){
			gameObject.SetActive(false);
		}
	}
}

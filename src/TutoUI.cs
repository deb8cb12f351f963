/*
 * Shows the in-game tutorial panel, reached through a static Instance. show() plays the panel in,
 * shows the tutorial in the pause panel and adds a bomb. hide() plays it out and is skipped when
 * the panel is inactive. onFinish deactivates the panel once it has left.
 */
using UnityEngine;

public class TutoUI : MonoBehaviour {
    private static TutoUI _instance = null;
    public static TutoUI Instance {
        get {
            return _instance;
        }
    }
    
    private TransitionWidget _transition;
    
    private void Awake() {
        _instance = this;
        
        _transition = GetComponent<TransitionWidget>();
        // The alpha tween starts from its first value, so the panel is invisible until ComeIn
        // runs.
        GetComponent<TweenAlpha>().tweenFactor = 0f;
        gameObject.SetActive(false);
    }
    
    public void show() {
        gameObject.SetActive(true);
        _transition.ComeIn();

        InGameUIEventHandler.Instance.pause.showTuto();
		InGameUIEventHandler.Instance.bomb.addBomb();
    }
    
    public void hide() {
        if (!gameObject.activeSelf)
			return;
        
        _transition.Leave();
		InGameUIEventHandler.Instance.pause.hide();
    }
    
    public void onFinish() {
        if (!_transition.IsPlayed) {
            gameObject.SetActive(false);
        }
    }
}

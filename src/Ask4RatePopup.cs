/*
 * Shows a modal prompt asking the player to rate the app, reached through a static Instance that
 * Awake sets. Awake fills in the text, rewinds the transition and hides the object. show() plays
 * this popup's transition and a separate fader in. Each button stays inactive until onFinish sees
 * the transition has played. Any choice, or Escape, records an event prefixed "home" or "goodjob"
 * and calls hide(). When the leave transition ends, onFinish hands input back to HomeUI or
 * GoodJobUI and deactivates the popup.
 */
using UnityEngine;

public class Ask4RatePopup : MonoBehaviour {
    public const int GAME_LAUNCH_COUNT = 5;
    public const int GOODJOB_SHOW_CONT = 5;

    public TransitionWidget fader;

    [Header("Textes")]
    public UILabel contentLabel;
    
    [Header("Boutons")]
    public MenuButton buttonYes;
    public MenuButton buttonNo;
    public MenuButton buttonNoAsk;

    /// <summary>
    /// True only from the end of the come-in transition until the next hide(); it gates both
    /// clickHandler and the Escape key.
    /// </summary>
    private bool _activated;
    
    private TransitionWidget _transition;
    /// <summary>
    /// Awake assigns this, so Instance stays null until the popup has woken.
    /// </summary>
    private static Ask4RatePopup _instance = null;
    public static Ask4RatePopup Instance {
        get {
            return _instance;
        }
    }
    
    private void Awake() {
        _instance = this;
        
        _transition = GetComponent<TransitionWidget>();

        // The %1s marker in the translated prompt is replaced by the translated app name, once,
        // when the popup wakes.
        contentLabel.text = TextManager.translate["res_ask4rate"].Replace("%1s", TextManager.translate["app_name"]);
        
        _transition.ResetToBeginning();
        gameObject.SetActive(false);
    }
    
    private void Update() {
        // Escape does nothing while the buttons are inactive, so a press during either transition
        // is ignored.
        if (Input.GetKeyDown(KeyCode.Escape) && _activated) {
            if (PluginScript.Instance.zalriviaIsOpen) return;
            
            SoundManager.Instance.PlaySound("sfx_menu_back");
            back();
        }
    }
    
    /// <summary>
    /// The flag and all three buttons are switched together, so button state and input handling
    /// always match.
    /// </summary>
    public void setActivated(bool active) {
        this._activated = active;
        buttonYes.setActive(active);
        buttonNo.setActive(active);
        buttonNoAsk.setActive(active);
    }
    
    public void show() {
        gameObject.SetActive(true);
        // Rewinding before ComeIn makes a popup that is shown again replay from its hidden state,
        // not from where it last stopped.
        _transition.ResetToBeginning();
        _transition.ComeIn();
        fader.ComeIn();

        // The "don't ask again" button is hidden on the first prompt and appears on later ones.
        buttonNoAsk.gameObject.SetActive(!PrefManager.isFirstAsk4Rate());
    }
    
    public void hide() {
        // Input is cut before the leave animation starts, so no second click can land while it
        // plays.
        setActivated(false);
        _transition.Leave();
        fader.Leave();
    }
    
    public void clickHandler(MenuButton button) {
        if (!_activated)
            return;
        
        switch (button.type) {
            case MenuButton.ButtonType.ASK4RATE_YES:
                PluginScript.Instance.track((isHome()?"home":"goodjob") + "/ask4rate/yes");
                SoundManager.Instance.PlaySound("sfx_menu_click");

                PluginScript.Instance.rate();
                // Both "yes" and "stop" call disableAsk4Rate; a plain "no" leaves the preference
                // alone, so the prompt can return.
                PrefManager.disableAsk4Rate();

                hide();
                break;
            
            case MenuButton.ButtonType.ASK4RATE_NO:
                PluginScript.Instance.track((isHome()?"home":"goodjob") + "/ask4rate/no");
                SoundManager.Instance.PlaySound("sfx_menu_back");
                hide();
                break;
            
            case MenuButton.ButtonType.ASK4RATE_NOASK:
                PluginScript.Instance.track((isHome()?"home":"goodjob") + "/ask4rate/stop");
                SoundManager.Instance.PlaySound("sfx_menu_back");

                PrefManager.disableAsk4Rate();
                hide();
                break;
        }
    }
    
    private void back() {
        PluginScript.Instance.track((isHome()?"home":"goodjob") + "/ask4rate/back");
        hide();
    }
    
    /// <summary>
    /// Runs when the transition ends in either direction: IsPlayed true means it just came in and
    /// the buttons are enabled; false means it just left.
    /// </summary>
    public void onFinish() {
        if (_transition.IsPlayed) {
            setActivated(true);
        } else {
            if (isHome()) {
                HomeUI.Instance.activate();
            } else {
                GoodJobUI.Instance.setActivated(true);
            }

            gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// The scene name "Menus" separates the home screen from the good-job screen, for routing and
    /// for the tracking prefix.
    /// </summary>
    private bool isHome() {
        return Application.loadedLevelName == "Menus";
    }
}

/*
 * Shows the end-of-game screen, which has two ways in. showGameOver runs a staged entry: the title
 * comes in after 3 seconds, then onFinish brings in the background and particles. When the
 * background finishes, the game is frozen, the squadron cleared, the game hidden and the buttons
 * shown. show(anim), called from ContinueAdsUI, either animates the title and buttons with no
 * delay or snaps everything to the end. Retry leaves with animation and restarts the game once the
 * Button_Retry transition has left. Home and Escape hide the screen and load the home scene
 * through LoadingMenuUI. Unless ads were removed, showPub(1) runs on entry, and hide() calls
 * hidePub(1).
 */
using UnityEngine;

public class GameOverUI : MonoBehaviour {
    public GameObject background;
    public GameObject title;
    public GameObject particles;
    public MenuButton buttonRetry;
    public MenuButton buttonHome;
    public Material[] particlesMat;
    
    /// <summary>
    /// True only for the staged showGameOver entry. The title branch, and the come-in branch of the
    /// background, act only when it is set, so a show() entry never restarts that chain.
    /// </summary>
    private bool _transShow;
    private bool _activated;
    
    private bool _fading;
    /// <summary>
    /// Set to "retry" by the retry button. It is read, then cleared, when Button_Retry finishes
    /// leaving, so one retry restarts the game only once.
    /// </summary>
    private string _selected;
    
    private TweenPosition _titlePos;
    private TweenAlpha _titleAlpha;
    
    private TransitionWidget _titleTransition;
    private TransitionWidget _bgTransition;
    private UIWidget _bgWidget;
    
    private static GameOverUI _instance = null;
    public static GameOverUI Instance {
        get {
            return _instance;
        }
    }
    
    private void Awake() {
        _instance = this;
        
        _titlePos = title.GetComponent<TweenPosition>();
        _titleAlpha = title.GetComponent<TweenAlpha>();

        _titleTransition = title.GetComponent<TransitionWidget>();
        _bgTransition = background.GetComponent<TransitionWidget>();
        _bgWidget = background.GetComponent<UIWidget>();

        gameObject.SetActive(false);
        
        background.gameObject.SetActive (false);
        
        title.GetComponent<UILabel>().alpha = 0f;
    }
    
    private void Update() {
        if (_fading) {
            setParticlesAlpha(_bgWidget.alpha);
        }
        
        if (Input.GetKeyDown(KeyCode.Escape) && _activated) {
            if (PluginScript.Instance.zalriviaIsOpen) return;
            
            PluginScript.Instance.track("badjob/back");
            
            SoundManager.Instance.PlaySound("sfx_menu_back");
            back();
        }
    }
    
    public void setActivated(bool active) {
        _activated = active;
        
        buttonRetry.setActive(active);
        buttonHome.setActive(active);
    }
    
    //Montrer l'écran de fin
    public void show(bool anim) {
        _transShow = false;
        gameObject.SetActive(true);

        if (anim) {
            _titlePos.delay = 0f;
            _titleAlpha.delay = 0f;
            _titleTransition.ComeIn();

            showMenus();
        } else {
            // The non-animated path puts the background, particles, title and buttons straight at
            // their end state and enables input without waiting for any onFinish.
            background.gameObject.SetActive(true);
            background.gameObject.GetComponent<UIWidget>().alpha = 1f;

            _bgTransition.SetToEnd();
            particles.SetActive(true);

            _titleTransition.SetToEnd();
            title.GetComponent<UILabel>().alpha = 1f;

            buttonRetry.forceToEnd();
            buttonHome.forceToEnd();

            setActivated(true);
            // Restores normal time flow, since this path starts no transitions that would run the
            // frozen-game step.
            Time.timeScale = 1f;
        }

        // Applies to both paths of show.
        if (!InAppManager.adsRemoved)
            PluginScript.Instance.showPub(1);
    }
    
    //Montrer l'écran de fin avec transition
    public void showGameOver() {
        _transShow = true;
        gameObject.SetActive(true);
        _titlePos.delay = 3f;
        _titleAlpha.delay = 3f;
        _titleTransition.ComeIn();
        
        Director.Instance.isGameEnded = true;
        
        SoundManager.Instance.PlayMusic("music_gameover");
    }
    
    //Montrer le fond
    public void showBackground() {
        setParticlesAlpha(0f);
        background.gameObject.SetActive(true);
        _bgTransition.ComeIn();
        particles.SetActive(true);
        
        _fading = true;
    }
    
    //Montrer les boutons
    public void showMenus() {
        buttonRetry.show();
        buttonHome.show(0.1f);
    }
    
    //Supprimer le tout
    public void hide() {
		// Only the title and the buttons leave here. The background leaves in the Button_Retry
		// branch after a retry; on the home path the scene change takes over.
		PluginScript.Instance.hidePub(1);

        _titlePos.delay = 0f;
        _titleAlpha.delay = 0f;

        _titleTransition.Leave();

        buttonRetry.hide();
        buttonHome.hide();
    }
    
    //On appui sur android back
    private void back() {
        setActivated(false);
        
        returnToHome();
    }
    
    //Une transition est terminée
    public void onFinish(GameObject target) {
        if (!gameObject.activeSelf) return;

        Debug.Log(target.name);
        switch (target.name) {
            case "Title":
                // When the title leaves, the page, its particles and its background are all turned
                // off.
                if (_transShow) {
                    if (_titleTransition.IsPlayed) {
                        showBackground();
                    } else {
                        gameObject.SetActive(false);
                        PlayerInputs.Instance.forceMouseDown(true);
                        particles.SetActive(false);
                        // A background still leaving would finish when the page next shows and close it.
                        background.gameObject.SetActive(false);
                    }
                }
                break;
            
            case "GameOverBG":
                // This runs only on a staged entry. The music stops and the game is frozen and
                // cleared before the buttons come in.
                if (_bgTransition.IsPlayed && _transShow) {
                    _fading = false;
                    
                    MusicSource.Instance.StopMusics();
                    
                    Director.Instance.FreezeGame();
                    Squadron.Instance.clearScreen();
                    
                    Game.Instance.visible = false;
                    
                    showMenus();

					if (!InAppManager.adsRemoved)
						PluginScript.Instance.showPub (1);
                } else if (!_bgTransition.IsPlayed) {
                    gameObject.SetActive(false);
                }
                break;
            
            case "Button_Retry":
                if (!target.GetComponent<TransitionWidget>().IsPlayed) {
                    // _fading is set again so the particles fade out with the leaving background.
                    // The game is unfrozen before RestartGame is called.
                    if (_selected == "retry") {
                        _selected = null;
                        _bgTransition.Leave();
                        
                        Game.Instance.visible = true;
                        
                        _fading = true;
						Director.Instance.UnfreezeGame();
                        Director.Instance.RestartGame();
                    }
                }
                else
                    setActivated(true);
                break;
            
            default:
                break;
        }
    }
    
    public void clickHandler(MenuButton button) {
        if (!_activated)
            return;

        switch (button.type) {
            case MenuButton.ButtonType.GAMEOVER_RETRY:
                setActivated(false);
                PluginScript.Instance.track("badjob/retry");
                
                SoundManager.Instance.PlaySound("sfx_menu_click");

                SoundManager.Instance.StopSoundFadeOut("music_gameover", 0.5f);

                hide();
                PlayerInputs.Instance.forceMouseDown();
                // Set after hide() has started the leave; it is only read when the Button_Retry
                // transition finishes.
                _selected = "retry";
                break;
            
            case MenuButton.ButtonType.GAMEOVER_HOME:
                setActivated(false);
                PluginScript.Instance.track("badjob/home");
                
                SoundManager.Instance.PlaySound("sfx_menu_click");

                SoundManager.Instance.StopSoundFadeOut("music_gameover", 0.5f);

                returnToHome();
                break;
        }
    }
    
    /// <summary>
    /// Shared by the home button and Escape, so both paths track separately but leave the same way.
    /// </summary>
    private void returnToHome() {
        hide();
        LoadingMenuUI.Instance.show(LoadingUI.NextScene.Home);
    }
    
    private void setParticlesAlpha(float alpha) {
        for (int i = 0; i < particlesMat.Length; i++) {
            particlesMat[i].SetFloat("_Alpha", alpha);
        }
    }
}

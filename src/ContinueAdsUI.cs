/*
 * Offers a continue after a loss, paid for with a rewarded ad. showContinue brings the title in
 * after a 3-second delay, marks the game ended and starts the game-over music. When the title
 * finishes, onFinish calls showBackground. While the background fades in, Update copies its alpha
 * into the particle materials. When the object named GameOverBG finishes coming in, the game is
 * frozen, the stage cleared, the game hidden and the buttons shown. CONTINUE_YES resets everything
 * at once and shows the ad, with its result sent to UnityAdsManager. CONTINUE_NO or Escape leave
 * with animation; once the Button_Yes transition has left, GameOverUI is shown.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using System.Text.RegularExpressions;

public class ContinueAdsUI : MonoBehaviour {
    public GameObject background;
    public GameObject title;
    public GameObject text;
    public GameObject particles;
    public MenuButton buttonRetry;
    public MenuButton buttonHome;

    public Material[] particlesMat;
    
    public TranslatedLabel quitLabel;
    
    private bool _activated;
    
    /// <summary>
    /// Set by showBackground, and cleared when the background or the Button_Yes transition finishes
    /// coming in; while it is set, the particles follow the background alpha each frame.
    /// </summary>
    private bool _fading;
    /// <summary>
    /// Read when the Button_Yes transition finishes leaving: "yes" resumes the game, and any other
    /// value opens GameOverUI.
    /// </summary>
    private string _selected;
    
    private TweenPosition _titlePos;
    private TweenAlpha _titleAlpha;
    
    private TransitionWidget _titleTransition;
    private TransitionWidget _textTransition;
    private TransitionWidget _bgTransition;
    private UIWidget _bgWidget;
    
    private static ContinueAdsUI _instance = null;
    public static ContinueAdsUI Instance {
        get {
            return _instance;
        }
    }
    
    private void Awake() {
        _instance = this;
        
        _titlePos = title.GetComponent<TweenPosition>();
        _titleAlpha = title.GetComponent<TweenAlpha>();

        _titleTransition = title.GetComponent<TransitionWidget>();
        _textTransition = text.GetComponent<TransitionWidget>();
        _bgTransition = background.GetComponent<TransitionWidget>();
        _bgWidget = background.GetComponent<UIWidget>();

        gameObject.SetActive(false);
        background.gameObject.SetActive(false);
        
        title.GetComponent<UILabel>().alpha = 0f;
        text.GetComponent<UILabel>().alpha = 0f;

        // Removes any run of ASCII, inverted or full-width question marks from the translated quit
        // text, then trims it, so "Quit ?" becomes "Quit".
        this.quitLabel.setLabel(Regex.Replace(TextManager.translate["res_quit"], "[?¿？]+", string.Empty).Trim());
    }

    private void Update() {
        if (_fading) {
            // The same alpha goes to every particle material, so a background at 0.4 gives each
            // particle material an _Alpha of 0.4.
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
    
    //Montrer les continuer
    public void showContinue() {
        gameObject.SetActive(true);
        // Both title tweens wait 3 seconds before the title appears; hide(true) sets them back to
        // 0 so the title leaves at once.
        _titlePos.delay = 3f;
        _titleAlpha.delay = 3f;
        _titleTransition.ComeIn();

        Director.Instance.isGameEnded = true;

        SoundManager.Instance.PlayMusic("music_gameover");
    }
    
    //Montrer le fond et le texte
    public void showBackground() {
        // Particles start fully transparent and only become visible as the background alpha rises
        // through Update.
        setParticlesAlpha(0f);
        background.gameObject.SetActive(true);
        _textTransition.ComeIn();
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
    public void hide(bool anim) {
        // With anim, the leave transitions run and onFinish continues the flow. The background
        // stays up until the Button_Yes branch takes it down. Without anim, every part snaps back
        // to its start and the whole screen is deactivated at once.
        if (anim) {
            _titlePos.delay = 0f;
            _titleAlpha.delay = 0f;

            _titleTransition.Leave();
            _textTransition.Leave();

            buttonRetry.hide();
            buttonHome.hide();
        } else {
            _titleTransition.ResetToBeginning();
            _textTransition.ResetToBeginning();

            buttonRetry.setToStart();
            buttonHome.setToStart();
            
            _bgTransition.ResetToBeginning();

            background.gameObject.SetActive(false);
            particles.SetActive(false);
            gameObject.SetActive(false);
        }
    }
    
    //On appui sur no & android back
    private void back() {
        setActivated(false);
        MusicSource.Instance.StopMusics();
        
        _selected = "no";
        hide(true);
    }
    
    //Une transition est terminée
    public void onFinish(GameObject target) {
        // Transitions that finish after the screen has been deactivated, for example after
        // hide(false), are ignored.
        if (!gameObject.activeSelf) return;
        
        switch (target.name) {
            case "Title":
                // The title coming in starts the background. The title leaving closes the screen
                // and calls forceMouseDown(true) on the player input.
                if (_titleTransition.IsPlayed) {
                    showBackground();
                } else {
                    gameObject.SetActive(false);
                    PlayerInputs.Instance.forceMouseDown(true);
                }
                break;
            
            case "GameOverBG":
                // Only the come-in end of the background acts. Music is paused and the game frozen
                // and cleared before the buttons appear.
                if (_bgTransition.IsPlayed) {
                    _fading = false;
                    
                    MusicSource.Instance.PauseDefaultMusic();
                    
                    Director.Instance.FreezeGame();
                    Director.Instance.clearStage();
                    
                    Game.Instance.visible = false;
                    
                    showMenus();
                }
                break;
                    
            case "Button_Yes":
                // The Button_Yes transition leaving either resumes play or opens GameOverUI with
                // animation. Coming in, it enables input and stops the particle tracking.
                if (!target.GetComponent<TransitionWidget>().IsPlayed) {
                    if (_selected == "yes") {
                        _bgTransition.Leave();

                        Game.Instance.visible = true;
                        resumeGame();
                    }
                    else
                        GameOverUI.Instance.show(true);
                } else {
                    setActivated(true);
                    _fading = false;
                }
                break;
        }
    }
    
    public void clickHandler(MenuButton button) {
        if (!_activated) 
            return;
        
        switch (button.type) {
            case MenuButton.ButtonType.CONTINUE_YES:
                setActivated(false);
                // The screen is reset without animation before the ad plays, so no onFinish chain
                // runs behind the ad.
                hide(false);
                PluginScript.Instance.track("continue/yes");
                
                SoundManager.Instance.PlaySound("sfx_menu_click");
                SoundManager.Instance.StopSound("music_gameover");
                
                // Counts the continue attempt on the shared UnityAdsManager counter. The ad result
                // goes to UnityAdsResult, and pause asks Unity Ads to pause the game while the ad
                // runs.
                UnityAdsManager.unityAdsRetrys++;
                ShowOptions options = new ShowOptions();
                options.pause = true;
                options.resultCallback = UnityAdsManager.Instance.UnityAdsResult;
                Advertisement.Show("rewardedVideoZone", options);
                break;
                
            case MenuButton.ButtonType.CONTINUE_NO:
                setActivated(false);
                PluginScript.Instance.track("continue/no");
                
                SoundManager.Instance.PlaySound("sfx_menu_click");
                MusicSource.Instance.StopMusics();
                
                // Once the animated leave ends, the Button_Yes branch in onFinish sees "no" and
                // opens GameOverUI.
                _selected = "no";
                hide(true);
                break;
        }
    }

    /// <summary>
    /// Skips the animated chain: stops music, resets this screen instantly, then shows GameOverUI
    /// already at its end state.
    /// </summary>
    public void gotoGameOver() {
        MusicSource.Instance.StopMusics();

        hide(false);
        GameOverUI.Instance.show(false);
    }

    private void setParticlesAlpha(float alpha) {
        for (int i = 0; i < particlesMat.Length; i++) {
            particlesMat[i].SetFloat("_Alpha", alpha);
        }
    }

    /// <summary>
    /// Unlike resumeGame, this also calls forceMouseDown() and makes the game visible again before
    /// restarting it.
    /// </summary>
    public void onAdsFinish() {
        PlayerInputs.Instance.forceMouseDown();
        Game.Instance.visible = true;
        Director.Instance.RestartGameAfterContinue();
    }

    public void resumeGame() {
        Director.Instance.RestartGameAfterContinue();
    }
}

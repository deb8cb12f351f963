/*
 * Plays the end-of-level exit. Unless a game over or continue screen is showing, it flags the end
 * event, ends the game and shows the good-job UI. It swaps ambience and music for a booster sound,
 * flies the main ship up with the tween and destroys itself when the tween ends.
 */
using UnityEngine;

public class LevelEnd : TutoSpawner
{
    ActiveShip _ship;
    TweenPosition _tween;

    void Awake()
    {
        _tween = GetComponent<TweenPosition>();
        Squadron.endSpawner = this;
    }

    public override void OnEnable()
    {
        // Si un gameover est en train de s'afficher on stoppe le spawner
        if (GameOverUI.Instance.gameObject.activeSelf || ContinueAdsUI.Instance.gameObject.activeSelf)
            return;



        Director.endEventActivated = true;

        base.OnEnable();

        // on initialise le tween
        _ship = Squadron.Instance.MainShip;
        _tween.from = _ship.transform.position;
        // The target is fixed at enable time, 800 units above the ship's position then.
        _tween.to = _tween.from + new Vector3(0f, 800f, 0f);
        _tween.ResetToBeginning();
        _tween.tweenFactor = 0;
        _tween.enabled = true;

        Director.Instance.endGame();
        GoodJobUI.Instance.showGoodJob();

        // on fait continuer le son des planetes
        SoundMaestro.Instance.StopSoundAmbience();
        SoundManager.Instance.PlaySound("sfx_ingame_booster", 0.3f, -1f);
        MusicSource.Instance.StopMusicFadeOut(1f);
    }

    public override void Update()
    {
        base.Update();

        if (_tween.enabled)
        {
            if (_tween.tweenFactor == 0)
            {
                _ship.transform.localPosition = _tween.from;
            }
            else
            {
                _ship.transform.localPosition = _tween.value;
            }
        }
    }

    public void tweenEnded()
    {
        _tween.enabled = false;

        autoDestroy();
    }
}

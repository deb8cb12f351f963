/*
 * Shows the boss warning hand widget and starts an alarm sound, then counts down from timeToLeave.
 * The alarm fades out once delaySoundFade seconds have passed. The planet's boss music starts
 * after 1.75 times that delay. At zero the widget leaves and the spawner destroys itself.
 */
using UnityEngine;

public class BossWarning : TutoSpawner 
{
	public float timeToLeave;
	public float delaySoundFade;
	public float soundFadeDuration;

	bool _fading;
	bool _music;
	float _time;
    TransitionWidget _trans;

	public override void OnEnable()
	{
		// These one-shot flags let each branch in Update fire once per enable.
		_fading = false;
		_music = false;

		showHand(new Vector3(0f, 100f, 0f));
        _trans = _hand.GetComponent<TransitionWidget>();
        _trans.ResetToBeginning();
        _trans.ComeIn();

		// The alarm source is stored on SoundMaestro so Update can fade out that same source
		// later.
		SoundMaestro.Instance.warningSound = SoundManager.Instance.PlaySound("sfx_ingame_alarm_boss");

        // gestion du debut du barreau de l'ui
        _time = timeToLeave;
        InGameUIEventHandler.Instance.bossWarning = _hand;
	}

	public override void OnDisable()
	{
	}

	public override void Update()
	{
		base.Update();

		_time -= Time.deltaTime;
		if (_time <= 0)
        {
            _trans.SetToEnd();
            _trans.Leave();
            autoDestroy();
        }
        else if (!_fading && _time <= timeToLeave - delaySoundFade)
		{
			_fading = true;
			SoundManager.Instance.StopSoundFadeOut(SoundMaestro.Instance.warningSound, soundFadeDuration);
        }
        else if (!_music && _time <= timeToLeave - delaySoundFade * 1.75f)
        {
			// Musique du boss
			_music = true;
			// A null lookup skips playback.
			Music music = MusicLibrary.Instance.GetMusic("Boss" + GameManager.selectedPlanet);
			if (music != null)
			{
				MusicSource.Instance.PlayMusic(music);
			}
		}
	}
}

/*
 * Wraps the scene's AudioSource as a singleton set in Awake and holds the end event that clip
 * sequences subscribe to. While DebugMode allows music, Update raises that event on every frame
 * the source is stopped and not paused here, so handlers unsubscribe themselves once called. Play,
 * pause and resume requests go to the Music that MusicLibrary finds under the current level's
 * entry of MusicList. The pause flag blocks repeated pause or resume calls. It also sets volume
 * for enabling and fade-out, and can move the playhead forward by a number of beats.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class MusicSource : MonoBehaviour
{
    public bool NO_MUSIC;
    private static MusicSource _instance = null;

	public List<string> MusicList;

    private bool _paused;

    private event Action _end_event;
    public AudioSource Source { get; private set; }
    private bool       _soundEnabled;
    private float _bpm;
    public float Bpm
    {
        get
        {
                // A tempo left at 0 falls back to 120 bpm.
                if (_bpm == 0)
                    return 120;
                else
                return _bpm;
        }
        set
        {
            _bpm = value;
        }
    }
    public static MusicSource Instance{ get{ return _instance; } }
	public string DefaultMusic{ get { return MusicList[GameManager.Instance.currentLevel]; } }

    public bool SoundEnabled
    {
        get
        {
            return _soundEnabled && !NO_MUSIC;
        }
        set
        {
            // Stays off whenever NO_MUSIC is set or the music preference is off, whatever value is
            // assigned; volume is set to exactly 1 or 0.
            _soundEnabled = value && !NO_MUSIC && PrefManager.musicEnabled;
            Source.volume = _soundEnabled ? 1f : 0f;
        }
    }

	// Use this for initialization
	void Awake ()
	{
		_instance = this;
		Source = GetComponent<AudioSource>();
	}
	void Start ()
    {
	}
    void SkipTo(float p_beats)
    {
        // p_beats is the time to skip, in beats. At 120 bpm, 16 gives 8 s, which is 352,800
        // samples at 44100 Hz.
        int l_new_time = (int)(MusicalTime.ToSeconds(p_beats, Bpm) * Source.clip.frequency);
        while (l_new_time>0)
        {
            int l_time_to_add = Mathf.Min(l_new_time, Source.clip.samples -1 - Source.timeSamples);
            l_new_time -= l_time_to_add;
            Source.timeSamples += l_time_to_add;
            // Reaching the last sample counts as the clip ending: the playhead goes back to 0 and
            // end handlers run. For example, a 250-sample skip on a 100-sample clip at sample 0
            // moves 99, wraps, moves 99, wraps, and lands at sample 52.
            if (Source.timeSamples+1 >= Source.clip.samples)
            {
                Source.timeSamples=0;
                if (_end_event != null)
                    _end_event();
            }
        }
    }
	public void PlayMusic(Music p_music)
	{
		Debug.Log("Starting music "+p_music.MusicName);
        p_music.Start ();
	}
	public void PauseMusic(Music p_music)
	{
        if (_paused)
            return;
        Debug.Log("Pausing music " + p_music.MusicName);
        _paused = true;
        p_music.Pause();
    }
    public void ResumeMusic(Music p_music)
    {
        if (!_paused)
            return;
        Debug.Log("Resuming music " + p_music.MusicName);
        _paused = false;
        p_music.Resume();
    }
    void Update()
    {
        if (!DebugMode.Instance.MusicEnabled)
            return;
        if (!Source.isPlaying && !_paused)
        {
            if (_end_event != null)
                _end_event();
        }
    }
	public void StartDefaultMusic()
	{
		Music l_music = MusicLibrary.Instance.GetMusic(DefaultMusic);
        if (l_music != null)
        {
            PlayMusic(l_music);

            // The skip is applied after PlayMusic, because SkipTo reads the clip that is now on
            // the source.
            if (EditorTimeSkip.Instance.TimeSkip > 0)
            {
                SkipTo(EditorTimeSkip.Instance.TimeSkip);
            }
        }

        // Reset even when no music was found, so an editor skip applies to one start only.
        EditorTimeSkip.Instance.TimeSkip =0;


    }

	public void StopMusics()
	{
        Debug.Log ("Stop all musics ");
	    foreach (Music l_music in MusicLibrary.Instance.Musics)
        {
			    l_music.Stop();
	    }
	}

    public void PauseDefaultMusic()
    {
        Music l_music = MusicLibrary.Instance.GetMusic(DefaultMusic);
        if (l_music == null)
            return;
        Debug.Log("Pausing Current Music ");
        PauseMusic(l_music);
    }
    public void ResumeDefaultMusic()
    {
        if (!_paused)
            return;
        Music l_music = MusicLibrary.Instance.GetMusic(DefaultMusic);
        if (l_music == null)
            return;
        Debug.Log("resuming Current Music ");

        ResumeMusic(l_music);
    }

    public void SubscribeMusicEnd(Action p_handler)
    {
        _end_event += p_handler;
    }
    public void UnsubscribeMusicEnd(Action p_handler)
    {
        _end_event -= p_handler;
    }

    public void StopMusicFadeOut(float duration)
    {
        if (NO_MUSIC)
        {
            return;
        }
        Debug.Log ("Fade Music Out : " + duration+"s");
        StartCoroutine(fadeOutMusic(duration));
    }

    private IEnumerator fadeOutMusic(float duration)
    {
        // Volume falls linearly from its starting level to 0 over duration seconds, timed by
        // Utils2.Timer; for example, halfway through a 2 s fade that starts at 1, the volume is
        // 0.5.
        var startVolume = Source.volume;
        var startTime = Utils2.Timer.getTime();
        while (Utils2.Timer.getTime() - startTime < duration)
        {
            var percent = (Utils2.Timer.getTime() - startTime)/duration;
            Source.volume = (1 - percent) * startVolume;
            yield return null;
        }

        StopMusics();
        // After the musics stop, volume goes back to 1 or 0 from _soundEnabled instead of staying
        // at the faded level.
        Source.volume = _soundEnabled ? 1f : 0f;
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects and menu musics given in Sounds, by clip name. Sounds share a set of
/// sources, reused once stopped; musics play one at a time, looped, on their own source. Clips
/// whose name ends in "_loop" loop until stopped.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance = null;
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

    public List<AudioClip> Sounds = new List<AudioClip>();

    /// <summary>
    /// With noMusic, PlayMusic does nothing. With noSound, sounds still play (callers keep and
    /// stop their sources) but silent.
    /// </summary>
    public bool noMusic;
    public bool noSound;

    private AudioSource _music_source;
    private List<AudioSource> _sources = new List<AudioSource>();
    // Sources waiting for a delayed start.
    private HashSet<AudioSource> _delayed = new HashSet<AudioSource>();
    // Sources fading out, with their volume loss per real second.
    private Dictionary<AudioSource, float> _fades = new Dictionary<AudioSource, float>();

    void Awake()
    {
        _instance = this;
        noMusic = !PrefManager.musicEnabled;
        noSound = !PrefManager.soundEnabled;
        _music_source = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        if (_fades.Count == 0)
        {
            return;
        }
        foreach (AudioSource source in new List<AudioSource>(_fades.Keys))
        {
            source.volume -= _fades[source] * Time.unscaledDeltaTime;
            if (source.volume <= 0f)
            {
                source.Stop();
                _fades.Remove(source);
            }
        }
    }

    /// <summary>
    /// Starts the sound after p_delay real seconds (0: now) at p_volume (negative: full volume)
    /// and returns its source, or null for an unknown clip.
    /// </summary>
    public AudioSource PlaySound(string p_name, float p_delay = 0f, float p_volume = -1f)
    {
        AudioClip clip = GetClip(p_name);
        if (clip == null)
        {
            return null;
        }

        AudioSource source = GetFreeSource();
        source.clip = clip;
        source.loop = p_name.EndsWith("_loop");
        source.pitch = 1f;
        source.volume = noSound ? 0f : (p_volume < 0f ? 1f : p_volume);
        _fades.Remove(source);

        if (p_delay > 0f)
        {
            _delayed.Add(source);
            StartCoroutine(PlayLater(source, p_delay));
        }
        else
        {
            source.Play();
        }
        return source;
    }

    /// <summary>
    /// Starts the music after p_delay real seconds, unless it is already playing.
    /// </summary>
    public void PlayMusic(string p_name, float p_delay = 0f)
    {
        if (p_delay > 0f)
        {
            StartCoroutine(PlayMusicLater(p_name, p_delay));
            return;
        }
        if (noMusic)
        {
            return;
        }
        AudioClip clip = GetClip(p_name);
        if (clip == null)
        {
            return;
        }

        // A fade-out in progress is called off: the music goes on at full volume.
        _fades.Remove(_music_source);
        _music_source.volume = 1f;
        if (_music_source.clip == clip && _music_source.isPlaying)
        {
            return;
        }
        _music_source.clip = clip;
        _music_source.loop = true;
        _music_source.Play();
    }

    public void StopSound(string p_name)
    {
        foreach (AudioSource source in GetSourcesOf(p_name))
        {
            _delayed.Remove(source);
            _fades.Remove(source);
            source.Stop();
        }
    }

    public void StopSoundFadeOut(string p_name, float p_duration)
    {
        foreach (AudioSource source in GetSourcesOf(p_name))
        {
            StopSoundFadeOut(source, p_duration);
        }
    }

    /// <summary>
    /// The volume falls to 0 over p_duration real seconds, then the source stops. A sound still
    /// waiting for its delayed start does not start.
    /// </summary>
    public void StopSoundFadeOut(AudioSource p_source, float p_duration)
    {
        if (p_source == null)
        {
            return;
        }
        _delayed.Remove(p_source);
        if (p_duration <= 0f || p_source.volume <= 0f)
        {
            _fades.Remove(p_source);
            p_source.Stop();
            return;
        }
        _fades[p_source] = p_source.volume / p_duration;
    }

    private IEnumerator PlayLater(AudioSource p_source, float p_delay)
    {
        float start = Time.unscaledTime + p_delay;
        while (Time.unscaledTime < start)
        {
            yield return null;
        }
        // A stop or fade-out meanwhile has taken the source off the waiting list.
        if (_delayed.Remove(p_source))
        {
            p_source.Play();
        }
    }

    private IEnumerator PlayMusicLater(string p_name, float p_delay)
    {
        float start = Time.unscaledTime + p_delay;
        while (Time.unscaledTime < start)
        {
            yield return null;
        }
        PlayMusic(p_name);
    }

    private AudioClip GetClip(string p_name)
    {
        for (int i = 0; i < Sounds.Count; i++)
        {
            if (Sounds[i] != null && Sounds[i].name == p_name)
            {
                return Sounds[i];
            }
        }
        Debug.Log("Couldn't find sound " + p_name);
        return null;
    }

    /// <summary>
    /// A source neither playing nor waiting for a delayed start.
    /// </summary>
    private AudioSource GetFreeSource()
    {
        for (int i = 0; i < _sources.Count; i++)
        {
            if (!_sources[i].isPlaying && !_delayed.Contains(_sources[i]))
            {
                return _sources[i];
            }
        }
        AudioSource source = gameObject.AddComponent<AudioSource>();
        _sources.Add(source);
        return source;
    }

    /// <summary>
    /// The music source and sound sources holding that clip, playing or waiting to.
    /// </summary>
    private List<AudioSource> GetSourcesOf(string p_name)
    {
        List<AudioSource> found = new List<AudioSource>();
        if (_music_source.clip != null && _music_source.clip.name == p_name && _music_source.isPlaying)
        {
            found.Add(_music_source);
        }
        for (int i = 0; i < _sources.Count; i++)
        {
            if (_sources[i].clip != null && _sources[i].clip.name == p_name && (_sources[i].isPlaying || _delayed.Contains(_sources[i])))
            {
                found.Add(_sources[i]);
            }
        }
        return found;
    }
}

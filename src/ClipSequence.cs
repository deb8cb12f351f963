/*
 * Plays one AudioClip on the shared MusicSource audio source from its first sample, and turns
 * MusicSource's end notification into this sequence's end event; Pause and Resume remove and
 * restore that listener.
 */
using UnityEngine;

public class ClipSequence: Sequence
{
    [ReflectionGUIField]
    public AudioClip Clip;

    private bool _paused;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    void Initialize(AudioClip p_clip)
    {
        Clip = p_clip;
    }

    public override void Start()
    {
        MusicSource.Instance.Source.clip = Clip;
        // With looping off, the source stops at the clip's end, and MusicSource reports that stop
        // as an end.
        MusicSource.Instance.Source.loop = false;
        MusicSource.Instance.Source.timeSamples =0;
        MusicSource.Instance.Source.Play();
        MusicSource.Instance.SubscribeMusicEnd(ClipEnded);
        Debug.Log("Playing clip "+Clip.name);

    }

    public override void Stop()
    {
        // Stops the source only if it still holds this clip, so a clip set by another sequence
        // keeps playing.
        if (MusicSource.Instance.Source.clip == Clip)
        { 
            MusicSource.Instance.Source.Stop();
        }
        MusicSource.Instance.UnsubscribeMusicEnd(ClipEnded);
        ClearEndEvents();
        _paused = false;
    }

    public override void Pause()
    {
        if (_paused)
            return ;
        _paused =true;
        if (MusicSource.Instance.Source.isPlaying)
        {
            MusicSource.Instance.UnsubscribeMusicEnd(ClipEnded);
            MusicSource.Instance.Source.Pause();
        }
    }

    public override void Resume()
    {
        if (!_paused)
            return;
        MusicSource.Instance.Source.Play();
        MusicSource.Instance.SubscribeMusicEnd(ClipEnded);
        _paused = false;
    }

    void ClipEnded()
    {
        // Unhooked first, so one end of the clip fires the end event once.
        MusicSource.Instance.UnsubscribeMusicEnd(ClipEnded);
        FireEndEvent();
    }

    public override string ToString()
    {
        return GetType() + " " + Clip.name+" "+GetHashCode();
    }
}

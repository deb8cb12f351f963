using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// In-game sounds that outlive a single call: the planet's ambiance loop (on its own source, so
/// it can be stopped and played again), the boss alarm, explosions, and their pitch in slow motion.
/// </summary>
public class SoundMaestro : MonoBehaviour
{
    private static SoundMaestro _instance = null;
    public static SoundMaestro Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SoundMaestro>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Ambiance loop of each planet, indexed like MusicSource.MusicList: entry N for planet N
    /// (entry 0 for planet 0, the tutorial).
    /// </summary>
    public List<AudioClip> Ambiances = new List<AudioClip>();
    public string smallExplosionSound = "sfx_ingame_explosion_small";
    public string mediumExplosionSound = "sfx_ingame_explosion_medium";

    /// <summary>
    /// Set to null to have the next PlaySoundAmbiance take the current planet's clip again.
    /// </summary>
    public AudioSource ambianceSound;
    public AudioSource warningSound;

    private AudioSource _ambiance_source;
    private int _last_explosion_frame = -1;

    void Awake()
    {
        _instance = this;
        _ambiance_source = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySoundAmbiance()
    {
        if (ambianceSound == null)
        {
            ambianceSound = _ambiance_source;
            ambianceSound.clip = Ambiances[GameManager.Instance.currentLevel];
            ambianceSound.loop = true;
        }
        ambianceSound.volume = SoundManager.Instance.noSound ? 0f : 1f;
        ambianceSound.pitch = Time.timeScale;
        if (!ambianceSound.isPlaying)
        {
            ambianceSound.Play();
        }
    }

    /// <summary>
    /// Stops the loop but keeps it, so it can be played again (after a respawn).
    /// </summary>
    public void StopSoundAmbience()
    {
        if (ambianceSound != null)
        {
            ambianceSound.Stop();
        }
    }

    /// <summary>
    /// One explosion sound a frame: a bomb blowing up a whole wave sounds once.
    /// </summary>
    public void playExplosion(Enemy.ExplosionSound p_sound)
    {
        if (_last_explosion_frame == Time.frameCount)
        {
            return;
        }
        _last_explosion_frame = Time.frameCount;
        SoundManager.Instance.PlaySound(p_sound == Enemy.ExplosionSound.SMALL_EXPLOSION ? smallExplosionSound : mediumExplosionSound);
    }

    public void pitchSounds(float p_pitch)
    {
        if (ambianceSound != null)
        {
            ambianceSound.pitch = p_pitch;
        }
        if (warningSound != null)
        {
            warningSound.pitch = p_pitch;
        }
    }
}

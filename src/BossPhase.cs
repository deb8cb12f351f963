/*
 * Settings for one boss phase. Boss.NextPhase reads them when the phase starts, and Boss.Update
 * and BossLimb.Update read them while it runs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BossPhase
{
    [ReflectionGUIField]
    public string Name;
    [ReflectionGUIField]
    public string Music;
    [ReflectionGUIField]
    public ScrollingBlock TargetBlock;
    [ReflectionGUIField]
    public float TargetBlockHeightOffset;
    /// <summary>
    /// A fraction of the starting HP. The boss moves to this phase once HpPool divided by its
    /// starting value is at or below this value.
    /// </summary>
    [ReflectionGUIField]
    public float HealthThreshold;
    /// <summary>
    /// In music time, and 0 or less means no time limit.
    /// </summary>
    [ReflectionGUIField]
    public float TimeLimit;
    /// <summary>
    /// The fade runs only when this is 0 or more and FadeDuration is positive.
    /// </summary>
    [ReflectionGUIField]
    public int FadeIndex;
    [ReflectionGUIField]
    public float FadeDuration;
    [ReflectionGUIField]
    public bool CoreVulnerable;
    [ReflectionGUIField]
    public float LimbsCooldownMultiplier;
    [ReflectionGUIField]
    public float CoreFireCooldown;
    [ReflectionGUIField]
    public bool ResumeTimeLine;
    [ReflectionGUIField]
    public List<GameObject> Effects;
    [ReflectionGUIField]
    public List<BossPattern> CorePatterns;
    [ReflectionGUIField]
    public List< BossLimbSpawn > LimbSpawns;
    [ReflectionGUIField]
    public BossMovementSequence MovementSequence;

    public BossPhase()
    {
        // An empty Music and a null TargetBlock leave the music and scrolling untouched when the
        // phase starts.
        Name = "New Boss Phase";
        Music = string.Empty;
        LimbSpawns = new List<BossLimbSpawn>();
        CorePatterns = new List<BossPattern>();
        Effects = new List<GameObject>();
        MovementSequence = new BossMovementSequence();
    }
}

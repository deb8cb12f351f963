/*
 * A pattern and its weight, and its index enters the random bag ProbabilityWeight times.
 */
using UnityEngine;

[System.Serializable]
public class BossPattern
{
    [ReflectionGUIField]
    public Drifter Pattern;
    [ReflectionGUIField]
    public int ProbabilityWeight;

    public BossPattern()
    {
        Pattern = null;
        ProbabilityWeight = 1;
    }
}

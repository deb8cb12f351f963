using UnityEngine;

/// <summary>
/// Inspector holder of an easing curve, read over a 0..1 progress.
/// </summary>
[System.Serializable]
public class Lerp
{
    public AnimationCurve curve;
}

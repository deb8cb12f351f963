using UnityEngine;

/// <summary>
/// A named track of the MusicLibrary: a composite of clip sequences that MusicSource plays.
/// </summary>
public class Music : CompositeSequence
{
    [ReflectionGUIField]
    public string MusicName;
}

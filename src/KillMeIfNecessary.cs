/*
 * Reads Inspector flags once in Awake and removes this game object when the Android flag is set.
 */
using UnityEngine;

public class KillMeIfNecessary : MonoBehaviour
{
    public bool KillMeIfIOS;
    public bool KillMeIfAndroid;
    public bool KillMeIfWP8;
    public bool KillMeIfWin8;
    public bool KillMeIfMacOS;

    void Awake()
    {
        if (KillMeIfIOS)
        {
        }

        if (KillMeIfAndroid)
        {
            // Removed right away, so its components never reach Start.
            DestroyImmediate (this.gameObject);
        }

        if (KillMeIfWP8)
        {
        }

        if (KillMeIfWin8)
        {
        }

        if (KillMeIfMacOS)
        {
        }
    }

}

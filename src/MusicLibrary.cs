/*
 * Scene-wide list of Music assets. Instance returns the component stored in Awake, or searches the
 * scene if Awake has not run yet. GetMusic returns the first entry whose MusicName matches
 * exactly; otherwise it logs and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicLibrary : MonoBehaviour 
{ 
    private static MusicLibrary _instance = null;
    [ReflectionGUIField]
    public List<Music> Musics;
    public static  MusicLibrary Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MusicLibrary>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public Music GetMusic(string p_music)
    {

        for (int j = 0; j < Musics.Count; j++)
        {
            if (Musics[j].MusicName == p_music)
            {
                return Musics[j];
            }
        }
        Debug.Log("Couldn't find music "+p_music);
        return null;
        
    }
}

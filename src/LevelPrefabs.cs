/*
 * Holds the plane model prefab that 3D-model enemies instantiate, reached through the static
 * Instance.
 */
using UnityEngine;

public class LevelPrefabs : MonoBehaviour
{
    private static LevelPrefabs _instance = null;
    public static LevelPrefabs Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject PrefabPlaneModel;

    private void Awake()
    {
        _instance = this;
    }
}

/*
 * Maps a weapon level to a BladeData entry and writes its prefab and fire rate into the
 * TimeChildSpawn on the same object, which Awake caches.
 */
using UnityEngine;

public class BladeSelector : MonoBehaviour {
    public BladeData[] blades;

    private int _currentLevel;

    //Evolution variables
    private TimeChildSpawn _spawner;

    void Awake() {
        _spawner = this.GetComponent<TimeChildSpawn>();
    }

    public void setLevel(int level) {
        // Returns early for an unchanged level (this includes 0 before any change, since the field
        // starts at 0) and for levels past the end of blades.
        if (_currentLevel == level || level >= blades.Length) {
            return;
        }

        // Only the first spawner child is replaced.
        _spawner.Children[0] = blades[level].prefab.GetComponent<Drifter>();
        _spawner.BaseCooldown = blades[level].fireRate;

        _currentLevel = level;
    }
}

[System.Serializable]
public class BladeData {
    public GameObject prefab;
    public float fireRate;
}

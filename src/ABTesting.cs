/*
 * Puts the player in a weighted random test group once and keeps it in PlayerPrefs. On wake, it
 * reports the group and the configured version through the plugin tracker.
 */
using UnityEngine;

public class ABTesting : MonoBehaviour {
    public int ngroups;
    public int[] repartitions;
    int group_ = 0;
    public string version;

    public int group {
        get {
            // Zero marks both "not loaded" and group 0, so a stored group 0 is read back from
            // PlayerPrefs on each access.
            if (group_ == 0) {
                group_ = PlayerPrefs.GetInt("abtesting_group");
                if (group_ == 0 && !PlayerPrefs.HasKey("abtesting_group")) {
                    int sum = 0;
                    foreach(int i in repartitions) {
                        sum += i;
                    }
                    // Weighted pick: with repartitions {30, 70}, v = 45 is not below 30, drops to
                    // 15, and lands in group 1.
                    int v = Random.Range(0, sum);
                    for (int i = 0; i < ngroups; ++i) {
                        if (v < repartitions[i]) {
                            group_ = i;
                            break;
                        } else {
                            v -= repartitions[i];
                        }
                    }
                    PlayerPrefs.SetInt("abtesting_group", group_);
                    PlayerPrefs.Save();
                }
            }
            return group_;
        }
    }

	// Use this for initialization
	void Awake () {
        // Reading group here assigns and saves it on the first run.
        PluginScript.Instance.track("ABTesting/group" + group + "/version" + version);
	}
	
}

/*
 * Destroys its object on wake unless flagged available at the running platform's enum index.
 */
using UnityEngine;

public class AvailableOnPlatform : MonoBehaviour {
	public bool[] available;
	// Use this for initialization
	void Awake () {
		if (!available [(int)Application.platform]) {
            Destroy(gameObject);
        }
	}
}

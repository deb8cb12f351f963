/*
 * Shows extra level pieces: the first from level 1 and the second from level 2.
 */
using UnityEngine;

public class ShipModel : MonoBehaviour {
    public GameObject[] levelsObjects;

    public void setLevel(int level) {
        levelsObjects[0].SetActive(level >= 1);
        levelsObjects[1].SetActive(level >= 2);
    }
}

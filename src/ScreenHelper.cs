/*
 * Forces every listed camera to a fixed 0.6 width-to-height aspect ratio when the object wakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenHelper : MonoBehaviour {

    public List<Camera> Cameras;

	// Use this for initialization
	public void Awake () {
        for (int i = 0; i < Cameras.Count; ++i)
        {
            Cameras[i].aspect = 0.6f;
        }
	}
}

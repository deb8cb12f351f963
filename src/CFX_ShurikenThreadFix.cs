using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {
	ParticleSystem[] systems;
	
	/// <summary>
	/// Runs on every enable, so the list of child particle systems is gathered again each time.
	/// </summary>
	void OnEnable() {
		// Disable all particle systems until the next frame
		systems = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem ps in systems) {
			ps.enableEmission = false;
		}
		
		// Emission stays off until WaitFrame runs a frame later.
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame() {
			// Wait until next frame
			yield return null;
			// Reenable particle systems, effectively resetting the particle system Awake()
		foreach(ParticleSystem ps in systems) {
				ps.enableEmission = true;
				// Play(true) restarts the child systems too.
				ps.Play(true);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What the back key does on the page shown last: every enabled BackButton is on the stack, the
/// last one enabled answers UI.OnBackButton.
/// </summary>
public class BackButton : MonoBehaviour {
	public static List<BackButton> stack = new List<BackButton>();

	// blocks the UI for the length of the back sound
	public bool lockUI = false;
	public UnityEvent vnt;

	void OnEnable(){
		stack.Add(this);
	}

	void OnDisable(){
		stack.Remove(this);
	}
}

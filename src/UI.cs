/*
 * Manages a list of panels and the back button. Show and hide requests are ignored while any panel
 * is animating or a timed lock set by animateFor is still active. Escape or the back button plays
 * a sound and invokes the top entry of BackButton.stack, and that entry can lock the UI for the
 * length of the sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour {
    public List<Pan> pans;

    public Canvas canvas_;

    void Start()
    {
        foreach (var item in pans)
        {
            item.SetReadyToShow();
        }
    }

    public Canvas canvas
    {
        get
        {
            if (canvas_ == null)
            {
                canvas_ = FindObjectOfType<Canvas>();
            }
            return canvas_;
        }
    }


    public float width
    {
        get
        {
            // Screen size in canvas units: a screen 1080 pixels wide at scale factor 2 is 540
            // wide.
            return Screen.width / canvas.scaleFactor;
        }
    }

    public float height
    {
        get
        {
            return Screen.height / canvas.scaleFactor;
        }
    }

    public float TimeScale = 1;

    public RefAudioClip sfxBack;

    public void Show(Pan p)
    {
        if (inAnim) return;
        p.gameObject.SetActive(true);
    }

    public void Hide(Pan p)
    {
        if (inAnim) return;
        p.gameObject.SetActive(false);
    }

    public void ShowOnly(Pan p)
    {
        if (inAnim) return;
        foreach (var item in pans)
        {
            item.gameObject.SetActive(item == p);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !inAnim)
        {
            OnBackButtonSound();
        }
    }

    public void OnBackButtonSound()
    {
        SoundEventManager.I.Play(sfxBack);
		OnBackButton();
    }

	public void OnBackButton(){
		// BackButton.stack must not be empty; its last entry counts as the top.
		if(BackButton.stack[BackButton.stack.Count-1].lockUI)
            animateFor(SoundEventManager.I.findcfg(sfxBack).length); 
		BackButton.stack[BackButton.stack.Count-1].vnt.Invoke();
	}

    float nextEndAnim;
    public void animateFor(float dt) {
        // Taking the max stops a shorter call from cutting a longer pending lock.
        nextEndAnim = Mathf.Max(nextEndAnim,Time.time+dt);
    }

    public bool inAnim
    {
        get
        {
            if (Time.time < nextEndAnim) return true;
            foreach (var item in pans)
            {
                if (item.inAnim)
                    return true;
            }
            return false;
        }
    }

    public IEnumerator WaitEndAnim(Action act)
    {
        while (inAnim) yield return 1;
        act();
    }
}

/*
 * Drives a lock bar through the TransitionWidget fetched in Awake, so Awake must run before any
 * other call. show and setToEnd activate the GameObject before animating, and resetToBeginning
 * deactivates it at once. hide only plays Leave; deactivation happens later in onFinish, and only
 * when IsPlayed is false.
 */
using UnityEngine;

public class LockBar : MonoBehaviour 
{
	private TransitionWidget _transition;


	private void Awake()
	{
		_transition = GetComponent<TransitionWidget>();
	}
	

	public void resetToBeginning()
	{
		_transition.ResetToBeginning();
		gameObject.SetActive(false);
	}


	public void setToEnd()
	{
		gameObject.SetActive(true);
        _transition.SetToEnd();
	}


	public void show()
	{
		gameObject.SetActive(true);
		_transition.ComeIn();
	}


	public void hide()
	{
		_transition.Leave();
	}


    public void onFinish()
    {
        if( !_transition.IsPlayed)
            gameObject.SetActive(false);
    }

}

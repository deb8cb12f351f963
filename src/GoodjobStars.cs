/*
 * Shows a row of stars for a count: setting value lights the first value stars, so 2 with 3 stars
 * lights the first two, and a negative value lights none.
 */
using UnityEngine;

public class GoodjobStars : MonoBehaviour
{
	public LevelStar[] stars;

	private int _value;

	private TransitionWidget _transition;

	void Awake()
	{
		_transition = GetComponent<TransitionWidget>();
		_transition.ResetToBeginning();
	}

	public int value {
		get {
			return _value;
		}
		set {
			_value = value;
			for (int i = 0; i < stars.Length; i++)
				stars[i].setActive(i < _value);
		}
	}

	public void show()
	{
		_transition.ComeIn();
	}

	public void hide()
	{
		_transition.Leave ();
	}
}

/*
 * Builds one indicator point per world under this object and marks the selected one. Awake spawns
 * GameManager.MAX_WORLD copies of planetPoint spaced pointDistance apart and keeps their
 * TransitionWidgets in world order. setPlanet snaps the chosen point to its start state, white and
 * at unit scale, and every other point to its end state. changePlanet then animates a move of one
 * step.
 */
using UnityEngine;

using System.Collections.Generic;

public class SelectBar : MonoBehaviour 
{
	private static SelectBar _instance = null;
	public static SelectBar Instance {
		get { return _instance; }
	}


    [Header("Prefab de Point")]
	public GameObject planetPoint;

	public float pointDistance = 20f;



    private int _currentPlanet;

    private Color _color;

    private Vector3 _scale;

    private List<TransitionWidget> _transitions = new List<TransitionWidget>();


	private void Awake()
	{
		_instance = this;

		for(int i = 0; i < GameManager.MAX_WORLD; ++i)
		{
            GameObject g = Object.Instantiate(planetPoint) as GameObject;
			
			// (i - 1) puts index 1 at x 0: with pointDistance 20, indices 0, 1 and 2 sit at -20, 0
			// and 20.
			float distance = (i - 1) * pointDistance;

			g.transform.parent = transform;
			
			g.transform.localPosition = new Vector3(distance, 0f, 0f);

            g.transform.localScale = Vector3.one;

            TransitionWidget transition = g.GetComponent<TransitionWidget>();

            transition.name = "Planet_Selector" + i.ToString("D2");

            _transitions.Add(transition);
		}

		// The prefab tweens' end colour and scale are reused by setPlanet for every point that is
		// not selected.
		_color = planetPoint.GetComponent<TweenColor>().to;
		_scale = planetPoint.GetComponent<TweenScale>().to;
    }


    public void setPlanet(int id)
    {
        for (int i = 0; i < GameManager.MAX_WORLD; ++i)
        {
            // id is 1-based, while the list is 0-based.
            if( i == id - 1)
            {
                _transitions[i].ResetToBeginning();

                _transitions[i].gameObject.transform.localScale = Vector3.one;

                _transitions[i].GetComponent<UISprite>().color = Color.white;

                _currentPlanet = i;
            }
            else
            {
                _transitions[i].SetToEnd();

                _transitions[i].gameObject.transform.localScale = _scale;

                _transitions[i].GetComponent<UISprite>().color = _color;
            }
        }

    }


    /// <summary>
    /// Callers must keep _currentPlanet + dir within 0..MAX_WORLD - 1, or the list index throws.
    /// </summary>
    public void changePlanet(int dir)
    {
        _transitions[_currentPlanet].ComeIn();

        _currentPlanet += dir;

        _transitions[_currentPlanet].Leave();
    }

}

/*
 * Shows the selected planet's name and completion line in two labels and animates them with a
 * TransitionWidget. changeName sets _changing and plays Leave. When onFinish then fires with
 * IsPlayed false, the labels are rebuilt for the current GameManager.selectedPlanet and shown
 * again. show clears _changing, so a single changeName causes only one refresh.
 */
using UnityEngine;

public class PlanetLabel : MonoBehaviour 
{
	public UILabel planetName;

	public UILabel bestScore;


    private bool _changing;

	private string _completed;
	

    private TransitionWidget _transition;


    private void Awake()
    {
        _transition = GetComponent<TransitionWidget>();
		_completed = TextManager.translate["res_completed"];
    }


    public void setToEnd()
    {
        _transition.SetToEnd();
    }


    public void setToStart()
    {
        _transition.ResetToBeginning();
    }


    public void refreshLabels()
    {
        planetName.text = WorldSelectUI.Instance.planetsNames[GameManager.selectedPlanet - 1];

        // selectedPlanet is 1-based, so planet 3 reads index 2; a completion of 42.26 becomes
        // "42.3%" (F1) in place of {0}, wrapped as "- … -".
        bestScore.text = "- " + _completed.Replace("{0}", PrefManager.getPercentCompletion(GameManager.selectedPlanet - 1).ToString("F1") + "%") + " -";
    }


    public void show()
    {
        _changing = false;
        _transition.ComeIn();
    }


    public void hide()
    {
        _changing = false;
        _transition.Leave();
    }


    public void changeName()
    {
        _changing = true;
        _transition.Leave();
    }


    public void onFinish()
    {
        if( _changing && !_transition.IsPlayed)
        {
            refreshLabels();

            show();
        }
    }

}

using UnityEngine;

using Json = MiniJSON.Json;

/// <summary>
/// Gestion du score
/// * point brut
/// * chaine de point
/// * multiplicateur de point
/// </summary>
public class Score : MonoBehaviour
{
	/// <summary>
	/// Added to the multiplier on every scoring event. With 0.2, five events in one chain reach x2,
	/// shown as 1 + 1.0.
	/// </summary>
	public float ScoreChainPointsMultiplier = 0.2f;

	public float GrazePoints = 200f;

	/// <summary>
	/// Durée de la chaine de point, en secondes.
	/// </summary>
	public float ChainDuration = 1f;

	private float __total_score = 0f;
	public int score
	{
		get
		{
			// The cast truncates, so fractional points from chain multipliers are dropped only in
			// this public value.
			return (int)_total_score;
		}
	}

	private float _total_score
	{
		get
		{
			return __total_score;
		}
		set
		{
			__total_score = value;
			refreshScore();
		}
	}

	public float TimeSinceLastScoringEvent { get; private set; }


	private float _currentChainPoints; // few points (visual)
	public float CurrentChainPoints
	{
		get
		{
			return _currentChainPoints;
		}
		private set
		{
			_currentChainPoints = value;
			refreshScore();
		}
	}

	private float _currentChainMultiplier; // multiplicateur (visual)
	public float CurrentChainMultiplier
	{
		get
		{
			return _currentChainMultiplier;
		}
		private set
		{
			_currentChainMultiplier = value;
			refreshScore();
			refreshMultiply();

			AchievementManager.checkMultiplyAchievements(_currentChainMultiplier);
		}
	}

	private static Score _instance = null;
	public static Score Instance
	{
		get
		{
			return _instance;
		}
	}


	void Awake()
	{
		_instance = this;
		// Starting at the full duration makes the first Update close an empty chain, which adds
		// nothing.
		TimeSinceLastScoringEvent = ChainDuration;
	}

	void Update()
	{
		// The chain timer runs on music time, so it follows the music rather than raw frame time.
		TimeSinceLastScoringEvent += TimeHelper.Instance.MusicDeltaTime;

		// Once expired, EndChain runs every frame; with zero chain points it banks nothing.
		if (TimeSinceLastScoringEvent > ChainDuration)
		{
			EndChain();
		}
	}

	// Méthode executée à chaque action du joueur
	public void PushScoringEvent(float p_points)
	{
		// Push temporal event
		TimeSinceLastScoringEvent = 0f;

		// Push visual event
		CurrentChainPoints += p_points;
		CurrentChainMultiplier += ScoreChainPointsMultiplier;
	}

	//Méthode executée lorsque l'on graze un projectile
	public void PushGrazingEvent()
	{
		_total_score += GrazePoints;
	}

	//Méthode executée lorsque la chaine de point se termine
	public void EndChain()
	{
		// The bonus is one plus the multiplier. For example, 1000 chain points at multiplier 0.6
		// bank 1000 * 1.6 = 1600.
		_total_score += CurrentChainPoints * (1 + CurrentChainMultiplier);
		CurrentChainMultiplier = 0f;
		CurrentChainPoints = 0f;
	}

	// Termine l'enchainement et remet le timer de la chaine à sa durée maximale
	public void ClearChain()
	{
		EndChain();
		// Setting the timer to the full duration makes the next Update treat the chain as already
		// expired.
		TimeSinceLastScoringEvent = ChainDuration;
	}

	public void resetScore()
	{
		CurrentChainMultiplier = 0f;
		CurrentChainPoints = 0f;
		_total_score = 0f;
	}

	// Met a jour les données du score affiché
	private void refreshScore()
	{
		// D10 pads the display to ten digits, such as 0000001600.
		InGameUIEventHandler.Instance.ScoreLabel.text = ((int)(__total_score + (CurrentChainPoints * (1 + CurrentChainMultiplier)))).ToString("D10");
	}

	// Met a jour les données du multiplicateur affiché
	private void refreshMultiply()
	{
		InGameUIEventHandler.Instance.MultiplyLabel.text = "x" + (CurrentChainMultiplier + 1);
	}
}

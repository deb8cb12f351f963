using UnityEngine;

public class GameManager : MonoBehaviour {
	#region constantes
	public const int MAX_WORLD = 3;
	public const int MAX_ZONE = 10; 
	public const int ZONE_STARS = 3; 
	#endregion
	
	#region variables de départ
	[Space(6)]
	public int startPlanet;
	public int startZone;
	public DIFFICULTY difficulty;
	#endregion
	
	#region tableau de difficulté (multiplicateur)
	[Header("Tableau des difficultés")]
	public float[] enemyLife;
	public float[] enemyFireRate;
	public float[] enemyBulletSpeed;
	public float[] enemyBulletQuantity;
	#endregion
	
	#region Boss
	[Header("Données de Boss")]
	public BossData[] bossData;
	#endregion
	
	#region Singleton
	private static GameManager _instance;
	public static GameManager Instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion
	
	#region réglages divers
	public static bool ask4RateOnce = true;
	public static bool runOnce = true;
	/// <summary>
	/// These statics survive scene reloads. A value of -1 means not chosen, and Awake then uses the
	/// inspector start values.
	/// </summary>
	public static int selectedPlanet = -1;
	public static int selectedZone = -1;
	public static int selectedHardness = -1;
	public static int bossBlocTarget = -1;
	public static float lastBeatsOfLevel = 0f;
	public static bool unlockAllZones = false;
	#endregion
	
	[Header("Paramètres Divers")]
	public bool hideWeaponInPassiveMode = true; // permet de désactiver le tir en mode passif
	
	private int  _difficulty; // difficulté de partie globale
	private int  _currentLevel; // niveau de la planète en cours
	private int _currentZone; // niveau en cours de la zone
	
	public static readonly string[] HARDNESS = {
		"Easy", "Medium", "Hard", "Extreme"
	};
	
	// enum utlisé lors de la selection ou début des zones pour appliqé une des quatre difficulté 
	public enum DIFFICULTY { 
		NONE = -1
		, EASY,MEDIUM,HARD,EXTREME
	};
	
	#region méthodes de gestion du script
	// Use this for initialization
	void Awake () {
		_instance = this;
		_currentLevel = selectedPlanet < 0 ? startPlanet : selectedPlanet;
		_currentZone = selectedZone < 0 ? startZone : selectedZone;
		_difficulty = selectedHardness < 0 ? (int)difficulty : selectedHardness;
	}

	public bool isTuto{
		get{
			// Planet 0 is the tutorial.
			return _currentLevel == 0;
		}
	}

	// retourne la difficulté choisie
	public int hardNess{
		get{
			return _difficulty;
		}
		set{
			_difficulty = value;
		}
	}
	
	// retourne le niveau en cours de la planète
	public int currentLevel {
		get { return _currentLevel; }
	}

	public int collectedStars{get;set;}
	
	// retourne true si c'est un niveau de boss
	public bool isBossLevel(){
		// This reads the static selection, not _currentLevel.
		return isBossLevel(selectedPlanet, selectedZone);
	}
	
	// détermine et retourne le niveau en cours si c'est un niveau de boss 
	public bool isBossLevel(int planet,int zone){
		for (int i = 0; i < bossData.Length; i++) {
			// bossData zones are 1-based while selected zones are 0-based. Every call also
			// overwrites bossBlocTarget, including calls from the enemy tuning getters.
			if (bossData[i].planet == planet && bossData[i].zone == zone + 1) {
				bossBlocTarget = bossData[i].blocTarget;
				return true;
			}
		}
		bossBlocTarget = -1;
		return false;
	}
	
	// méthode servant à identifier une étoile récupérée
	public void collectStar(){
		collectedStars++;
	}
	
	// méthode appelée en fin de zone pour déverouillé la prochaine zone et réinitialiser les valeurs globales
	public void nextZone(){
		// identification de la prochaine zone
		_currentZone = selectedZone+1;
		// si la zone dépasse, on passe a la prochaine planète
		if(_currentZone >= MAX_ZONE){
			// For example, zone 9 + 1 = 10 wraps to zone 0 of the next planet. The planet changes
			// only on wrap.
			_currentZone-=MAX_ZONE;
			_currentLevel = selectedPlanet + 1;
		}
		selectedZone = _currentZone;
		selectedPlanet = _currentLevel;
	}
	
	// methode servant à réinitialisé les valeurs global apres une zone
	public void resetCollectedStars(){
		collectedStars = 0;
	}
	
	// methode servant à déverouillé la prochaine zone en fonction de la difficulté
	public void unlockNextZone(){
		// identific de la prochaine zone
		int nextZone = selectedZone + 1;
		int nextLevel = selectedPlanet;
		// si la zone dépasse, on passe a la prochaine planète
		if (nextZone >= MAX_ZONE)
        {
			nextZone -= MAX_ZONE;
			nextLevel++;
		}
		// si la zone a déjà été déverouillé, on ne change pas les stats et on sort
		// getZoneStars returns 0 or more if OK, < 0 if not unlocked
		if (PrefManager.getZoneStars(nextLevel, nextZone, selectedHardness) >= 0)
        {
			// A star count of 0 or more means the zone is already unlocked, so nothing else is
			// written.
			return;
		}
		// dans le cas contraire on déverouille la zone pour la difficulté actuelle, 0 étoile
		PrefManager.setZoneStars(0, nextLevel, nextZone, selectedHardness);
		// on vérifie si toutes les zones de la difficulté actuel ont étés déverouillé pour déverouillé les zones du dessus (hard>extreme)
		if (nextZone == 0)
		{
            //new HardNess stars

            int max = Mathf.Clamp(selectedHardness + 1,0, HARDNESS.Length - 1);
            // On entering a new planet's zone 0, this walks down from the next-higher difficulty,
            // skipping the current one. From Medium it tries Hard, then Easy. It stops at the
            // first difficulty already unlocked.
            for (int i = max; i >= 0; --i)
            {
                if (i == selectedHardness) continue;
                if (PrefManager.getZoneStars(nextLevel, nextZone, i) >= 0)
                {
                    return;
                }
                PrefManager.setZoneStars(0,nextLevel, nextZone, i);
            }
		}
	}
	
	// méthode servant à l'application de la difficulté sur les vies des ennemis
	public int getEnemyHealth(int maxHealth){
		// The result is truncated, so 10 health at 1.5 gives 15 and 3 at 1.5 gives 4.
		return (int)(maxHealth*enemyLife[_difficulty]);
	}
	
	// Méthode servant à l'application de la difficulté sur le rythme de tir des ennemis
	public float getEnemyFireRate(){
        // Boss levels always use the index 3 entry. Other levels use _difficulty, as getEnemyHealth
        // does, so a game started without a selection uses the inspector difficulty.
        int i = Instance.isBossLevel() ? 3 : _difficulty;
		return enemyFireRate[i];
	}
	
	// Méthode servant à l'application de la difficulté sur la vitesse des projectiles
	public float getEnemyBulletSpeed(){
        int i = Instance.isBossLevel() ? 3 : _difficulty;
        return enemyBulletSpeed[i];
	}
	
	// Méthode servant à l'application de la difficulté sur la quantité de projectiles tirés
	public float getEnemyBulletQuantity(){
        int i = Instance.isBossLevel() ? 3 : _difficulty;
		float val = enemyBulletQuantity[i];
		// The quantity is clamped to the range 0 to 1.
		return Mathf.Clamp01(val);
	}
	#endregion
}

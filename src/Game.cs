using UnityEngine;

public class Game : MonoBehaviour {

	#region Singleton
	private static Game _instance;
	public static Game Instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion
	
	#region caméras
	[Header("Cameras")]
	public Camera scenaryCam; // camera du décors
	public Camera bulletCam; // camera des balles
	public Camera shipCamera; // camera du shipCamera
	public Camera UICam; // camera du ui
	public Camera MenuCam; // camera du menu
	#endregion
	
	#region Tremblement
	[Header("Tremblement de l'écran")]
	public AnimationCurve shakeCurve;
	public float shakeDuration;
	public float shakeIntensity;
	
	private bool _shaking;
	private float _shakeStartTime;
	
	//coefficients de déplacement des caméra en fonctions des objets gérés
	private const float WORLD_SHAKING = 0.25f; // objet du décor
	private const float BULLET_SHAKING = 0.5f; // balles
	private const float SHIP_SHAKING = 0.75f; // objet du vaisseau
	private const float UI_SHAKING = 1f; // UI
	#endregion
	
	#region méthodes de gestion
	void Awake()
	{
		_instance = this;
	}

	// Update is called once per frame
	void Update () {
		// si on est en état de tremblement and on l'update
		if (_shaking) {
			// Unscaled time keeps the shake running when the time scale is slowed or zero.
			float t = (Time.unscaledTime - _shakeStartTime) / shakeDuration;
			
			// A new random direction is drawn each frame. With intensity 2 and curve value 1,
			// scenery moves by 0.5, bullets by 1 and the ship by 1.5.
			Vector3 pos = Random.onUnitSphere*shakeIntensity;
			
			//déplacement des caméras
			shakeCam(scenaryCam,pos * WORLD_SHAKING * shakeCurve.Evaluate (t));
			shakeCam(bulletCam,pos * BULLET_SHAKING * shakeCurve.Evaluate (t));
			shakeCam(shipCamera,pos * SHIP_SHAKING * shakeCurve.Evaluate (t));
			
			// SI on a atteint la durée du tremblement de la camera, on arrête le tremblement
			if (t >= 1f) {
				_shaking = false;
			}
		}
	}

	// Méthode de gestion de l'affichage des caméras
	public bool visible{
		get{return scenaryCam.enabled;}
		// The setter toggles three cameras, but the getter reads only the scenery camera.
		set{scenaryCam.enabled = value;bulletCam.enabled = value;shipCamera.enabled = value;}
	}
	
	// Méthode de calcul de manipulation d'une camera donnée selon une position donnée
	private void shakeCam(Camera cam,Vector3 pos){
		// on conserve le z de base
		pos.z = cam.transform.localPosition.z;
		// on remplace la position
		cam.transform.localPosition = pos;
	}
	
	// methode utilisateur servant à demander l'initialisation du tremblement de l'écran
	public void shake ()
	{
		// Calling this again restarts the curve from t = 0.
		_shaking = true;
		_shakeStartTime = Time.unscaledTime;
	}
	#endregion
}

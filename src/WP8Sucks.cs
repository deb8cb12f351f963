/*
 * Holds sprite array references, but destroys its own GameObject as soon as Awake runs, so
 * instances do not remain at runtime.
 */
using UnityEngine;

public class WP8Sucks : MonoBehaviour {

    public Sprite[] bombExplosion;
	
    public Sprite[] explosion1;
	
    public Sprite[] explosion2;
	
    public Sprite[] explosion3;
	
    public Sprite[] playerExplosion;
	
    public Sprite[] hitbox;
	
    public Sprite[] shieldAnimation;
	
    public Sprite[] shieldHit;
	
    public Sprite[] laserAnimation;
	
	
	void Awake () 
	{
		DestroyImmediate(gameObject);
	}
}

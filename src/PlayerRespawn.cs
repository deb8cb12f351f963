/*
 * Runs a respawn blink: while enabled, progress goes from 0 to 1 at 0.25 per second, so a full
 * respawn takes 4 seconds, and the ship's renderer shows whenever the curve rounds to 1. The
 * player is invincible throughout; weapons and the input override are restored the first time the
 * ship shows, and invincibility ends when progress reaches 1.
 */
using UnityEngine;

public class PlayerRespawn : MonoBehaviour 
{
	const float SPEED = 0.25f;
    public AnimationCurve curve;
	
    private float _f = 0;

    public bool respawning
    {
        get
        {
            return enabled;
        }
    }

    public bool weaponAllowed { get; private set; }

    void Awake()
    {
        weaponAllowed = true;
    }

    void Update()
	{
		_f += SPEED * Time.deltaTime;
		_f = Mathf.Clamp01(_f);

        bool show = Mathf.RoundToInt(curve.Evaluate(_f)) == 1;

        Squadron.Instance.MainShipController.GameobjectRenderer.SetActive(show);
        if (show && !weaponAllowed)
        {
            Squadron.Instance.setWeaponEnabled(true);
            PlayerInputs.Instance.clearForceMouse();
            weaponAllowed = true;
            if (SoundMaestro.Instance.ambianceSound != null)
            {
                SoundMaestro.Instance.ambianceSound.Play();
            }
        }

        if (_f >= 1)
        {
            this.enabled = false;
            DebugMode.Instance.Invinciblity = false;
        }
    }

    public void respawn(bool direct)
    {
        if (enabled)
            return;

        enabled = true;
        DebugMode.Instance.Invinciblity = true;

        if (!direct)
            Squadron.Instance.setWeaponEnabled(false);
        
        weaponAllowed = direct;

        // A direct respawn starts at 0.3, which shortens it to 2.8 seconds, and keeps weapons on.
        _f = direct?0.3f:0; ;
    }

    public void cancel()
    {
        if (!enabled)
            return;
        enabled = false;
        // Calls Update directly with _f at 1 to finish the end-of-respawn steps at once, including
        // turning weapons back on and invincibility off.
        _f = 1;
        Update();
        weaponAllowed = true;
    }
}

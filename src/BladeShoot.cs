/*
 * Keeps a sound playing while enabled, and disposes enemy bullets flagged PlayerWeaponReactif when
 * they enter its trigger, with no kill count and no difficulty rule.
 */
using UnityEngine;

public class BladeShoot : MonoBehaviour {
    private AudioSource _source;

    void OnEnable() {
        if (_source == null) {
            _source = SoundManager.Instance.PlaySound("sfx_ingame_circle1");
        }
    }

    void OnDisable() {
        if (_source != null) {
            _source.Stop();
            _source = null;
        }
    }

    void OnTriggerEnter2D(Collider2D target) {
        if (target.CompareTag("EnemyBullet")) {
            //only if enemy has the right to be reactionate
            if (target.GetComponent<EnemyBullet>().PlayerWeaponReactif) {
                // Bullets without the flag pass through untouched.
                target.GetComponent<PooledGameobject>().Dispose();
            }
        }
    }
}

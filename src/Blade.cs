/*
 * Cancels enemy bullets that touch the blade and counts enemy kills reported through
 * addDestroyEnemy, keeping one sound playing from enable to disable.
 */
using UnityEngine;

public class Blade : MonoBehaviour {

    private AudioSource _source;
    private int _destroyCount;

    void OnEnable() {
        // The count restarts on every enable, so the achievement threshold applies to a single
        // activation.
        _destroyCount = 0;
        if (_source == null) {
            _source = SoundManager.Instance.PlaySound("sfx_ingame_circle1");
        }
    }

    void OnDisable() {
        if (_source != null) {
            _source.Stop();
            _source = null;
        }
        // Ten or more kills reported during the activation that is ending trigger the achievement.
        if (_destroyCount >= 10) {
            AchievementManager.bladeAchievement();
        }
    }

    void OnTriggerEnter2D(Collider2D target) {
        if (target.CompareTag("EnemyBullet")) {
            //only if enemy has the right to be reactionate
            if (target.GetComponent<EnemyBullet>().PlayerWeaponReactif || GameManager.Instance.difficulty == GameManager.DIFFICULTY.EASY) {
                // On easy difficulty every enemy bullet is removed; otherwise only bullets flagged
                // PlayerWeaponReactif are.
                target.GetComponent<PooledGameobject>().Dispose();
            }
        }
    }

    public void addDestroyEnemy() {
        _destroyCount++;
    }
}

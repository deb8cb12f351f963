/*
 * Handles anything that touches the player's hitbox except collectibles: while invincible it
 * flashes the shield and removes the object, and otherwise it clears enemy bullets, explodes the
 * main ship and resets the score chain.
 */
using UnityEngine;

public class PlayerHitbox : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D p_collider)
	{
        if (p_collider.CompareTag("Collectible")) return;
        if (DebugMode.Instance.Invinciblity)
        {
            Squadron.Instance.MainShipController.Shield.showHit();

            // Enemy ships explode only when a shield is up; other objects are disposed through
            // their PooledGameobject.
            if (p_collider.CompareTag("EnemyShip"))
            {
                if (Director.Instance.hasShield)
                    p_collider.GetComponent<Enemy>().Explode();
            }
            else
                p_collider.GetComponent<PooledGameobject>().Dispose();

            if (Director.Instance.hasShield)
            {
                Squadron.Instance.MainShipController.Shield.setActive(false);
                SoundManager.Instance.PlaySound("sfx_ingame_bouclierhit");
            }
        }
        else if(!p_collider.CompareTag("Collectible"))
		{
			Squadron.Instance.removeAllEnemiesBullets();
            Squadron.Instance.explodeMainShip();
            Score.Instance.ClearChain();
        }
    }
}

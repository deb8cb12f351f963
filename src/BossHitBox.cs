/*
 * Relays friendly-bullet triggers on the boss core to Boss.RegisterCoreHit, and returns the bullet
 * to the pool when it is set to be destroyed on impact.
 */
using UnityEngine;

public class BossHitbox : MonoBehaviour
{
    private Boss _boss;

    public BossHitbox()
    {
    }

    private void Awake()
    {
        _boss = GetComponent< Boss >();
    }

	/// <summary>
	/// Only colliders tagged FriendlyBullet count, and one without a PlayerBullet is logged and
	/// ignored.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D p_collider)
	{
	    if (p_collider.CompareTag("FriendlyBullet"))
	    {
	        PlayerBullet bullet = p_collider.GetComponent<PlayerBullet>();
	        if (bullet != null)
	        {
	            RegisterHit(bullet.Damage);

	            if (bullet.DestroyUponImpact)
	            {
	                p_collider.gameObject.GetComponent<PooledGameobject>().Dispose();
                }
	        }
	        else
	        {
	            Debug.Log("Friendly bullet " + p_collider.name + " does not have component PlayerBullet");
	        }
	    }
	}
    
    public void RegisterHit(float p_damage)
    {
        _boss.RegisterCoreHit(p_damage);
    }
}

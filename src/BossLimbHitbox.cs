/*
 * Routes friendly-bullet triggers on a limb into BossLimb.RegisterHit, then passes the damage the
 * limb actually absorbed on to the owning boss.
 */
using UnityEngine;

public class BossLimbHitbox : MonoBehaviour
{
    private Boss _boss;
    private BossLimb _limb;

    public BossLimbHitbox()
    {
    }

	/// <summary>
	/// Reads Boss from the limb, so BossLimb.Init must already have run. Boss.NextPhase calls Init
	/// right after taking the limb from the pool.
	/// </summary>
	private void Start ()
	{
	    _limb = GetComponent< BossLimb >();
	    _boss = _limb.Boss;
	}

	/// <summary>
	/// Same tag, damage and disposal handling as BossHitbox.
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
        float actual_damage_dealt = _limb.RegisterHit(p_damage);
        _boss.RegisterLimbHit(actual_damage_dealt);
    }
}

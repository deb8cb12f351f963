/*
 * Grows a circle trigger from radiusFrom to radiusTo along curve, then returns to the pool. While
 * it grows it clears enemy bullets, explodes enemies and hits boss hitboxes it touches, and it
 * submits achievements.
 */
using UnityEngine;

public class PlayerBomb : MonoBehaviour
{
	public AnimationCurve curve;
	public float radiusFrom;
	public float radiusTo;
	public float speed;
	public float dammage;

    bool _bombAgainstBoss;
    int _destroyedEnnemies;

	float _f;
	CircleCollider2D _collider;

    private void Awake()
    {
        _collider = GetComponent<CircleCollider2D>();
    }

	void OnEnable()
	{
		_f = 0;
        _bombAgainstBoss = true;
        _destroyedEnnemies = 0;
		_collider.radius = radiusFrom;
		_collider.enabled = true;
	}
	
	void Update()
	{
		// Unscaled time keeps the growth rate independent of the time scale. For example, speed 2
		// reaches full radius in half a real second.
		_f += speed * Time.unscaledDeltaTime;
		_f = Mathf.Clamp01(_f);
		_collider.radius = Mathf.Lerp(radiusFrom, radiusTo, curve.Evaluate(_f));

		if(_f >= 1)
		{
			// Disabling the collider before Dispose stops further hits. The kill achievement needs
			// 20 or more enemies exploded during this bomb.
			_collider.enabled = false;
			GetComponent<PooledGameobject>().Dispose();

            if (_destroyedEnnemies >= 20)
            {
                AchievementManager.submitAchievement("com.renrivan.game.Squadron.Clean");
            }
		}
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("EnemyBullet"))
		{
			collider.gameObject.GetComponent<PooledGameobject>().Dispose();
		}
		if (collider.CompareTag("EnemyShip"))
		{
			Enemy e = collider.GetComponent<Enemy>();
			if (e != null)
            {
                e.Explode();
                _destroyedEnnemies++;
            }


			BossHitbox b = collider.GetComponent<BossHitbox>();
			if (b != null)
            {
                // Damage is divided by the ship power multiplier. The boss achievement is sent
                // only on the first boss hit per enable.
                b.RegisterHit(dammage / ShipSelector.Instance.powerMultiply);
                if (_bombAgainstBoss)
                {
                    _bombAgainstBoss = false;
                    AchievementManager.submitAchievement("com.renrivan.game.Squadron.Eatthis");
                }
            }
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The beam of a Laser (its direct child). Its trigger collider spans the beam's whole reach; the
/// beam stops at the nearest enemy, boss core or boss limb inside it, puts the Laser's impact
/// there and hurts that target every HitCooldown seconds.
/// </summary>
public class LaserRay : MonoBehaviour
{
    public float Damage = 1f;
    public float HitCooldown = 0.1f;

    private Laser _laser;
    private List<Collider2D> _targets = new List<Collider2D>();
    private float _cooldown;

    /// <summary>
    /// Width factor of the beam, applied to its horizontal scale (and so to its collider).
    /// </summary>
    public float LaserWidth
    {
        get { return transform.localScale.x; }
        set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
    }

    /// <summary>
    /// Colours are normalised HSV (hue 0..1) and go to the HSV-animated curves of the beam.
    /// </summary>
    public void setColors(Vector4 p_start, Vector4 p_end)
    {
        foreach (LerpExtendedCurve curve in GetComponents<LerpExtendedCurve>())
        {
            if (curve.PropertyType == LerpExtendedCurve.PROPERTY_TYPE.VECTOR4_HSV)
            {
                curve.Vector4Start = p_start;
                curve.Vector4End = p_end;
            }
        }
    }

    private void Awake()
    {
        _laser = transform.parent.GetComponent<Laser>();
    }

    private void OnDisable()
    {
        _targets.Clear();
    }

    private void OnTriggerEnter2D(Collider2D p_collider)
    {
        if (p_collider.GetComponent<Enemy>() != null || p_collider.GetComponent<BossHitbox>() != null || p_collider.GetComponent<BossLimbHitbox>() != null)
        {
            _targets.Add(p_collider);
        }
    }

    private void OnTriggerExit2D(Collider2D p_collider)
    {
        _targets.Remove(p_collider);
    }

    private void Update()
    {
        // Disposed, destroyed or invulnerable targets leave without an exit message.
        _targets.RemoveAll(c => c == null || !c.enabled || !c.gameObject.activeInHierarchy);

        Collider2D target = null;
        for (int i = 0; i < _targets.Count; i++)
        {
            if (target == null || _targets[i].transform.position.y < target.transform.position.y)
            {
                target = _targets[i];
            }
        }

        _cooldown -= Time.deltaTime;
        _laser.impact.gameObject.SetActive(target != null);
        if (target == null)
        {
            return;
        }

        _laser.impact.transform.position = new Vector3(transform.position.x, target.transform.position.y, _laser.impact.transform.position.z);

        if (_cooldown <= 0f)
        {
            _cooldown = HitCooldown;
            Hit(target);
        }
    }

    private void Hit(Collider2D p_target)
    {
        Enemy enemy = p_target.GetComponent<Enemy>();
        if (enemy != null)
        {
            enemy.RegisterHit(Damage);
            return;
        }
        BossHitbox boss = p_target.GetComponent<BossHitbox>();
        if (boss != null)
        {
            boss.RegisterHit(Damage);
            return;
        }
        p_target.GetComponent<BossLimbHitbox>().RegisterHit(Damage);
    }
}

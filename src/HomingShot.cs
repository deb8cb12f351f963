/*
 * Steers a Drifter toward a randomly chosen enemy ship. Each physics step it writes a unit vector
 * into the Drifter's HomingDirection, which Drift then uses in place of its curve heading. When
 * the target is lost or disabled, a new one is searched for at most every 0.25 seconds. Without a
 * target, the angle is kept, so the shot flies straight. Drifter calls Initialize with the
 * starting heading in radians.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomingShot : CachedMonoBehaviour
{
    /// <summary>
    /// This is the wait between target searches; the counter starts at 0, so the first physics step
    /// searches at once.
    /// </summary>
    private const float _targeting_cooldown = 0.25f;

    public float BaseElasticity;
    public AnimationCurve ElasticityCurve;
    public float ElasticityCurveDuration;
    public float ElasticityCurveMultiplier;

    private Collider2D _target;
    private Drifter _drifter;

    private Vector2 _direction;
    private float _current_angle;

    private float _time_alive;
    private float _time_since_targeting;

    protected override void Awake()
    {
        base.Awake();
        _drifter = GetComponent<Drifter>();
    }

    private void Update()
    {
        _time_alive += TimeHelper.Instance.MusicDeltaTime;
    }

    private void FixedUpdate()
    {
        if (_target == null || !_target.gameObject.activeInHierarchy || !_target.enabled)
        {
            _target = null;

            // The countdown is only reduced while there is no target, so the cooldown applies
            // between failed searches.
            _time_since_targeting -= TimeHelper.Instance.MusicDeltaTime;
            if (_time_since_targeting < 0.0f)
            {
                _time_since_targeting = _targeting_cooldown;
                AcquireTarget();
            }
        }

        if (_target != null)
        {
            float angle_to_target = Mathf.Atan2(_target.transform.localPosition.y - transform.localPosition.y, _target.transform.localPosition.x - transform.localPosition.x);
            // A multiplier of 0 skips the curve sample entirely. Mathf.Lerp clamps its factor to
            // 0..1, so an elasticity of 5 at a step of 0.02 closes 10% of the remaining angle gap
            // per step.
            float current_elasticity = BaseElasticity + (ElasticityCurveMultiplier == 0 ? 0 : ElasticityCurve.Evaluate(_time_alive / ElasticityCurveDuration)) * ElasticityCurveMultiplier;
            // The bearing is taken within pi of the current angle, so the Lerp turns the short way
            // round even when the target crosses the atan2 wrap at pi.
            angle_to_target = _current_angle + Mathf.Atan2(Mathf.Sin(angle_to_target - _current_angle), Mathf.Cos(angle_to_target - _current_angle));
            _current_angle = Mathf.Lerp(_current_angle, angle_to_target, current_elasticity * TimeHelper.Instance.MusicFixedDeltaTime);
        }
        _direction.Set(Mathf.Cos(_current_angle), Mathf.Sin(_current_angle));
        _drifter.HomingDirection = _direction;
    }

    public void Initialize(float p_start_angle)
    {
        _time_alive = 0.0f;
        _current_angle = p_start_angle;
        _target = null;
    }

    private void AcquireTarget()
    {
        // Only objects tagged EnemyShip that carry a Collider2D can be picked. If there are none,
        // _target stays null until the next search.
        List<GameObject> enemies = new List<GameObject>(GameObject.FindGameObjectsWithTag("EnemyShip"));
        List<Collider2D> possible_targets = new List<Collider2D>();
        for (int index = 0; index < enemies.Count; ++index)
        {
            Collider2D collider = enemies[index].GetComponent<Collider2D>();
            if (collider != null)
            {
                possible_targets.Add(collider);
            }
        }

        if (possible_targets.Count > 0)
        {
            _target = possible_targets[Random.Range(0, possible_targets.Count)];
        }
    }
}

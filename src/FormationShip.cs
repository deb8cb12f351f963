/*
 * Drives a ship's scripted movement and scale pulse, each over a fixed span of real time.
 * ReachPositionWithinTime and ChangeScaleWithinTime only store targets and reset clocks. Update
 * advances both each frame and shapes speed and scale with the two animation curves. A move can
 * also give the ship a new mode when it arrives, and a new call replaces any move or scale already
 * in progress.
 */
using UnityEngine;

public class FormationShip : CachedMonoBehaviour
{
    public AnimationCurve MovementCurve;
    public AnimationCurve ScaleCurve;

    private Vector2? _movement_target_local_position;
    private Vector2? _movement_target_world_position;

    /// <summary>
    /// Average speed needed to cover the distance in the requested time; zero means no move is
    /// active.
    /// </summary>
    private float _movement_step_per_second;
    private float _movement_time_elapsed;
    private float _movement_target_time;

    private ShipController.SHIP_MODE? _movement_mode_after_ended;

    private float _scaling_time_elapsed;
    private float _scaling_target_time;
    private float _scaling_factor;

    private Vector3 _base_scale;

    private ShipController _controller;

    protected override void Awake()
    {
        base.Awake();

        _controller = GetComponent<ShipController>();
        _base_scale = transform.localScale;
    }

    /// <summary>
    /// Moves from v1 toward v2 by at most f and never overshoots; e.g. from (0,0) toward (3,4), f =
    /// 1 gives (0.6,0.8) and f = 10 gives (3,4).
    /// </summary>
    private Vector2 MoveTowards(Vector2 v1, Vector2 v2, float f)
    {
        Vector2 delta = v2 - v1;
        Vector2 dir = delta.normalized;
        float distance = delta.magnitude;

        return v1 + (dir * Mathf.Min(f, distance));
    }

    private void Update()
    {
        if (!Mathf.Approximately(_movement_step_per_second, 0F))
        {
            if (_movement_target_local_position != null)
            {
                // The curve scales the average speed, evaluated at the share of p_time elapsed.
                transform.localPosition = MoveTowards(transform.localPosition, _movement_target_local_position.Value, _movement_step_per_second * TimeHelper.Instance.RealDeltaTime * MovementCurve.Evaluate(_movement_time_elapsed / _movement_target_time));

                // Arrival counts within 0.01 units; the move then stops, and any pending mode is
                // applied once and cleared.
                if (Vector2.Distance(transform.localPosition, _movement_target_local_position.Value) <= 0.01F)
                {
                    _movement_step_per_second = 0F;

                    if (_movement_mode_after_ended != null)
                    {
                        _controller.SetShipMode(_movement_mode_after_ended.Value);
                        _movement_mode_after_ended = null;
                    }
                }
            }
            else if (_movement_target_world_position != null)
            {
                transform.position = MoveTowards(transform.position, _movement_target_world_position.Value, _movement_step_per_second * TimeHelper.Instance.RealDeltaTime * MovementCurve.Evaluate(_movement_time_elapsed / _movement_target_time));

                if (Vector2.Distance(transform.position, _movement_target_world_position.Value) <= 0.01D)
                {
                    _movement_step_per_second = 0F;

                    if (_movement_mode_after_ended != null)
                    {
                        _controller.SetShipMode(_movement_mode_after_ended.Value);
                        _movement_mode_after_ended = null;
                    }
                }
            }

            // Elapsed time is capped at the target time, so the curve is never sampled past 1 even
            // if the ship has not yet arrived.
            _movement_time_elapsed = Mathf.Min(_movement_time_elapsed + TimeHelper.Instance.RealDeltaTime, _movement_target_time);
        }

        if (!Mathf.Approximately(_scaling_factor, 0F))
        {
            // Scale is base times one plus curve times factor; with factor 0.5 and a curve value
            // of 1, the ship is drawn at 1.5 times its base scale.
            transform.localScale = _base_scale * (1F + (ScaleCurve.Evaluate(_scaling_time_elapsed / _scaling_target_time) * _scaling_factor));

            _scaling_time_elapsed = Mathf.Min(_scaling_time_elapsed + TimeHelper.Instance.RealDeltaTime, _scaling_target_time);

            // At the end the final curve value is applied exactly and the factor set to zero, so
            // the last scale stays in place.
            if (Mathf.Approximately(_scaling_time_elapsed, _scaling_target_time))
            {
                transform.localScale = _base_scale * (1F + (ScaleCurve.Evaluate(1F) * _scaling_factor));
                _scaling_factor = 0F;
            }
        }
    }

    public void ReachPositionWithinTime(Vector2 p_target, float p_time, bool p_local, ShipController.SHIP_MODE? p_mode_after_ended = null)
    {
        if (p_local)
        {
            _movement_target_local_position = p_target;
            _movement_target_world_position = null;
        }
        else
        {
            _movement_target_local_position = null;
            _movement_target_world_position = p_target;
        }

        _movement_mode_after_ended = p_mode_after_ended;
        _movement_target_time = p_time;
        _movement_time_elapsed = 0F;

        // Speed is distance over time, e.g. 2 units in 0.5 s gives 4 units per second before the
        // curve scales it; a target already reached leaves speed at zero, so Update does nothing
        // and the mode change never fires.
        float distance = p_local ? Vector2.Distance(transform.localPosition, _movement_target_local_position.Value) : Vector2.Distance(transform.position, _movement_target_world_position.Value);

        if (Mathf.Approximately(distance, 0F))
        {
            _movement_step_per_second = 0F;
        }
        else
        {
            _movement_step_per_second = distance / p_time;
        }
    }

    public void ChangeScaleWithinTime(float p_factor, float p_time)
    {
        _scaling_factor = p_factor;
        _scaling_target_time = p_time;
        _scaling_time_elapsed = 0F;
    }
}

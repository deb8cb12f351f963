/*
 * Moves a pooled object through its list of Movements, each a speed curve and a direction curve
 * sampled over time. A movement repeats as set in Loops, and the object is disposed after the last
 * one. Each physics step, Drift turns the curve angle into a heading, optionally aimed at the
 * player, adds the position or angle changes of a parent MovementParent, and calls MovePosition.
 * OnEnable resets all state through Initialize; the spawner then sets the parent data and calls
 * InitializeParentData.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
public class Drifter : MovementParent
{
    /// <summary>
    /// START aims at the player once, in InitializeParentData; ALWAYS re-aims in every Drift; NONE
    /// uses ParentingAngleOffset alone.
    /// </summary>
    public enum FOLLOW_MODE
    {
        NONE,
        START,
        ALWAYS,
    }

    /// <summary>
    /// POSITION adds the parent's displacement each step, DIRECTION adds the parent's angle, and
    /// BOTH does both.
    /// </summary>
    public enum DEPENDANCE
    {
        NONE,
        POSITION,
        DIRECTION,
        BOTH,
    }

    [ReflectionGUIField]
    public FOLLOW_MODE FollowPlayer;
    [ReflectionGUIField]
    public DEPENDANCE ParentDependance;
    [ReflectionGUIField]
    public bool LeaveDirParent;
    [ReflectionGUIField]
    public bool SpriteLookAt;
    /// <summary>
    /// Sprite angle offset in units of pi (0.5 is a quarter turn). When it is non-zero, the sprite
    /// faces the curve angle plus this offset rather than the actual travel direction.
    /// </summary>
    [ReflectionGUIField]
    public float SpriteDirOffset;
    /// <summary>
    /// Spin in half-turns per second, used only when SpriteLookAt is off. A value of 1.0 adds pi
    /// radians per second of music time.
    /// </summary>
    [ReflectionGUIField]
    public float SpriteRotationPerSecond;
    /// <summary>
    /// When true, the whole object, collider included, is rotated; otherwise only the child sprite
    /// object made in Awake turns.
    /// </summary>
    [ReflectionGUIField]
    public bool ColliderFollowsRotation;
    [ReflectionGUIField]
    public bool DestroyUponOOB;

    /// <summary>
    /// Loops and MovementsCanFire are indexed in step with Movements, so each needs at least as
    /// many entries.
    /// </summary>
    public List<Movement> Movements;
    public List<int> Loops;
    public List<bool> MovementsCanFire;

    private Vector2 _direction;
    private Vector2 _target_position;
    /// <summary>
    /// Fields ending in _pi are in units of pi, where 1.0 is half a turn; _angle_rad holds the
    /// final heading in radians.
    /// </summary>
    private float _offset_angle_pi;
    private float _start_offset_angle_pi;
    private float _angle_rad;
    /// <summary>
    /// The evaluated time drives the curves and restarts only when a new movement begins. The alive
    /// time restarts on every loop and decides when the movement ends.
    /// </summary>
    private float _movement_time_evaluated;
    private float _movement_time_alive;
    /// <summary>
    /// This is a float so that it can hold Mathf.Infinity for endless loops.
    /// </summary>
    private float _loops_remaining;

    private int _current_movement;

    /// <summary>
    /// These hold the last sampled parent position and angle. Drift adds their change, so a child
    /// keeps moving with its parent.
    /// </summary>
    private Vector2 _previous_parent_position;
    private float _previous_parent_angle;
    private float _sprite_rotation_angle;

    private Movement CurrentMovement { get { return Movements[_current_movement]; } }

    private GameObject _renderer_gameobject;

    private HomingShot _homing_shot;

    public MovementParent DirectionParent { get; set; }
    public MovementParent PositionParent { get; set; }
    public ChildSpawn LifelinkParent { get; set; }
    public Vector2? HomingDirection { get; set; }

    // Paramètre influencés dynamiquement par le parent
    public float ParentingAngleOffset { get; set; }
    public float ParentingSpeedOffset { get; set; }
    public float ParentingSpeedCurveMultiplierOffset { get; set; }

    protected override void Awake()
    {
        base.Awake();
        _homing_shot = GetComponent<HomingShot>();
        /* Sprite separée du collider pour pouvoir faire des rotations indépendements */
        SpriteRenderer sprite_renderer = GetComponent<SpriteRenderer>();
        if (sprite_renderer != null)
        {
            _renderer_gameobject = new GameObject("Sprite");
            _renderer_gameobject.transform.position = transform.position;
            _renderer_gameobject.transform.parent = transform;
            _renderer_gameobject.transform.localScale = Vector3.one;
            SpriteRenderer new_sprite_renderer = _renderer_gameobject.AddComponent<SpriteRenderer>();
            new_sprite_renderer.sprite = sprite_renderer.sprite;
            // The material comes from MaterialColorCycle when it returns one; otherwise the
            // original renderer's material is kept.
            new_sprite_renderer.material = MaterialColorCycle.Instance.GetMaterial(sprite_renderer.material) ?? sprite_renderer.material;
            new_sprite_renderer.color = sprite_renderer.color;
            new_sprite_renderer.sortingLayerName = sprite_renderer.sortingLayerName;
            new_sprite_renderer.sortingOrder = sprite_renderer.sortingOrder;
            _renderer_gameobject.tag = gameObject.tag;
            _renderer_gameobject.layer = gameObject.layer;
            // Only the original renderer is removed, because the copy on the child object now
            // draws the sprite.
            Destroy(sprite_renderer);
        }
    }

    System.Collections.IEnumerator destroyImmediate(SpriteRenderer sprite_renderer)
    {
        yield return new WaitForEndOfFrame();
        DestroyImmediate(sprite_renderer);
    }

    private void FixedUpdate()
    {
        if (Director.Instance.gameFreezed) { return; }

        _movement_time_alive += TimeHelper.Instance.MusicFixedDeltaTime;
        _movement_time_evaluated += TimeHelper.Instance.MusicFixedDeltaTime;
        // The movement ends once alive time reaches the longer of the two curve durations. If both
        // durations are 0, it ends after a single step.
        if (_movement_time_alive >= CurrentMovement.SpeedCurve.CurveDurationFactor && _movement_time_alive >= CurrentMovement.DirectionCurve.CurveDurationFactor)
        {
            NextMovement();
        }
        // NextMovement may have stepped past the last movement and disposed the object. This check
        // keeps Drift from reading Movements out of range.
        if (_current_movement < Movements.Count)
        {
            Drift();
        }
    }

    private void OnEnable()
    {
        Initialize();
    }

    private void OnDisable()
    {
        if (LifelinkParent != null)
        {
            LifelinkParent.Dishinerit(this);
        }
    }

    /// <summary>
    /// This also zeroes the parenting offsets, so a spawner must set them after enabling the object
    /// and only then call InitializeParentData. With an empty Movements list, the error is logged
    /// and NextMovement disposes the object at once.
    /// </summary>
    public void Initialize()
    {
        _movement_time_evaluated = 0.0f;
        _movement_time_alive = 0.0f;
        _previous_parent_angle = 0.0f;
        _angle_rad = 0.0f;
        ParentingAngleOffset = 0.0f;
        ParentingSpeedOffset = 0.0f;
        ParentingSpeedCurveMultiplierOffset = 0.0f;
        _sprite_rotation_angle = 0.0f;

        _direction = Vector2.zero;
        _target_position = Vector2.zero;
        HomingDirection = null;

        _previous_parent_position = Vector2.zero;

        if (Movements.Count == 0)
        {
            Debug.LogError("Drifter " + gameObject.name + " has no movement set");
        }

        _loops_remaining = 0;
        // Starting at -1 with 0 loops left makes NextMovement step onto movement 0.
        _current_movement = -1;
        NextMovement();
    }

    // À appeller suite à l'initialisation de tous les attributs de parentage
    public void InitializeParentData()
    {
        if (FollowPlayer == FOLLOW_MODE.ALWAYS || FollowPlayer == FOLLOW_MODE.START)
        {
            // Atan2 gives radians, and dividing by pi converts them to the _pi unit. For a player
            // straight above, pi/2 becomes 0.5.
            _offset_angle_pi = ParentingAngleOffset + GetAngleToPlayer() / Mathf.PI;
        }
        else
        {
            _offset_angle_pi = ParentingAngleOffset;
        }

        if (PositionParent != null)
        {
            _previous_parent_position = PositionParent.GetPosition();
        }
        if (DirectionParent != null)
        {
            _previous_parent_angle = DirectionParent.GetAngleRad();
        }

        if (_homing_shot != null)
        {
            // HomingShot takes its start angle in radians, hence the multiplication back by pi.
            _homing_shot.Initialize(_offset_angle_pi * Mathf.PI);
        }

        Drift(); // On drift tout de suite pour éviter le movement de "téléportation" à la première frame
    }

    protected virtual void Drift()
    {
        /* Mise à jours des parents si nécessaire */
        // Si un parent à été désactivé en cours de route (et qu'il à son propre parent), on "sort" d'affilié à ce parent
        if (IsDirectionParented() && DirectionParent != null && !DirectionParent.gameObject.activeSelf)
        {
            // A grandparent is adopted only if it is active in the hierarchy. Its current angle
            // becomes the new reference, so the switch itself adds no jump.
            if (DirectionParent.IsDirectionParented() && DirectionParent.GetDirectionParent() != null && DirectionParent.GetDirectionParent().gameObject.activeInHierarchy)
            {
                DirectionParent = DirectionParent.GetDirectionParent();
                _previous_parent_angle = DirectionParent.GetAngleRad();
            }
            else
            {
                DirectionParent = null;
            }
        }
        if (IsPositionParented() && PositionParent != null && !PositionParent.gameObject.activeSelf)
        {
            if (PositionParent.IsPositionParented() && PositionParent.GetPositionParent() != null && PositionParent.GetPositionParent().gameObject.activeInHierarchy)
            {
                PositionParent = PositionParent.GetPositionParent();
                _previous_parent_position = PositionParent.GetPosition();
            }
            else
            {
                PositionParent = null;
            }
        }

        /* Calculs de la position et la direction des sprites */
        if (FollowPlayer == FOLLOW_MODE.ALWAYS)
        {
            _offset_angle_pi = ParentingAngleOffset + GetAngleToPlayer() / Mathf.PI;
        }
        // Example: an offset of 0.5 and a DirectionCurve base of 0.25 give 0.75·pi radians, a
        // heading up and to the left.
        _angle_rad = GetCurrentAngle() * Mathf.PI;
        float movement_modifier = CompareTag("EnemyBullet") ? GameManager.Instance.getEnemyBulletSpeed() : 1;
        // This uses the _direction left by the previous Drift, since _direction is only updated
        // below. The first Drift after Initialize therefore moves nothing and only sets the
        // heading.
        _target_position = rigidbody2D.position + _direction * GetCurrentSpeed() * movement_modifier;

        // With DirectionParent gone, the last stored parent angle is still added. With
        // LeaveDirParent, the angle is captured once, the parent is released, and that fixed angle
        // stays in use.
        if (IsDirectionParented())
        {
            if (DirectionParent != null)
            {
                _previous_parent_angle = DirectionParent.GetAngleRad();
                if (LeaveDirParent)
                {
                    DirectionParent = null;
                }
            }
            _angle_rad += _previous_parent_angle;
        }
        if (PositionParent != null && IsPositionParented())
        {
            _target_position += PositionParent.GetPosition() - _previous_parent_position;
            _previous_parent_position = PositionParent.GetPosition();
        }

        // A HomingShot overrides the travel direction, while _angle_rad still follows the curves
        // and is what GetAngleRad reports.
        if (HomingDirection == null)
        {
            _direction.Set(Mathf.Cos(_angle_rad), Mathf.Sin(_angle_rad));
        }
        else
        {
            _direction = HomingDirection.Value;
        }

        /* Déplacement graphique */
        GameObject sprite_object = ColliderFollowsRotation ? gameObject : _renderer_gameobject;
        if (SpriteLookAt)
        {
            if (SpriteDirOffset != 0.0f)
            {
                sprite_object.transform.up = new Vector3(Mathf.Cos(_angle_rad + SpriteDirOffset * Mathf.PI), Mathf.Sin(_angle_rad + SpriteDirOffset * Mathf.PI), 0.0f);
            }
            else
            {
                sprite_object.transform.up = new Vector3(_direction.x, _direction.y, 0.0f);
            }
        }
        else if (SpriteRotationPerSecond != 0.0f)
        {
            /* Rotation du sprite autour de son propre centre */
            _sprite_rotation_angle += SpriteRotationPerSecond * TimeHelper.Instance.MusicFixedDeltaTime;
            sprite_object.transform.up = new Vector3(Mathf.Cos(_sprite_rotation_angle * Mathf.PI), Mathf.Sin(_sprite_rotation_angle * Mathf.PI), 0.0f);
        }

        /* Déplacement physique */
        rigidbody2D.MovePosition(_target_position);
    }

    public override bool IsDirectionParented()
    {
        return ParentDependance == DEPENDANCE.BOTH || ParentDependance == DEPENDANCE.DIRECTION;
    }

    public override bool IsPositionParented()
    {
        return ParentDependance == DEPENDANCE.BOTH || ParentDependance == DEPENDANCE.POSITION;
    }

    public override MovementParent GetPositionParent()
    {
        return PositionParent;
    }

    public override MovementParent GetDirectionParent()
    {
        return DirectionParent;
    }

    public override ChildSpawn GetLifelinkParent()
    {
        return LifelinkParent;
    }

    public override float GetAngleRad()
    {
        return _angle_rad;
    }

    /// <summary>
    /// The result comes from the entry for the current movement, so it changes as movements
    /// advance.
    /// </summary>
    public override bool CanFire()
    {
        return MovementsCanFire[_current_movement];
    }

    private void OnTriggerEnter2D(Collider2D p_collider)
    {
        if (DestroyUponOOB && p_collider.CompareTag("OOB"))
        {
            pooledgameobject.Dispose();
        }
    }

    /// <summary>
    /// With Loops set to 3, the counter is set to 3 on entry and completions take it to 2, 1, 0, so
    /// the movement plays three times. A Loops value of 0 becomes Infinity and never runs out.
    /// Evaluated time is kept between loops.
    /// </summary>
    private void NextMovement()
    {
        _loops_remaining--;
        _movement_time_alive = 0f;
        if (_loops_remaining <= 0)
        {
            _current_movement++;

            if (_current_movement >= Movements.Count)
            {
                pooledgameobject.Dispose();
            }
            else
            {
                _loops_remaining = Loops[_current_movement] == 0 ? Mathf.Infinity : Loops[_current_movement];
                _movement_time_evaluated = 0f;
            }
        }
    }

    private float GetAngleToPlayer()
    {
        // This compares localPosition values, which are each relative to the object's own parent.
        return Mathf.Atan2(
                Squadron.Instance.MainShip.transform.localPosition.y - transform.localPosition.y,
                Squadron.Instance.MainShip.transform.localPosition.x - transform.localPosition.x);
    }

    private float GetCurrentSpeed()
    {
        // The curve term is skipped when its duration is 0. Example: base 0.1, no curve, and a
        // MusicFixedDeltaTime of 0.02 give 0.1 × 0.02 × 50 = 0.1 units per step.
        return (ParentingSpeedOffset + CurrentMovement.SpeedCurve.BaseValue +
                (CurrentMovement.SpeedCurve.CurveDurationFactor == 0 ?
                    0 : CurrentMovement.SpeedCurve.Curve.Evaluate(_movement_time_evaluated / CurrentMovement.SpeedCurve.CurveDurationFactor)
                        * (CurrentMovement.SpeedCurve.CurveValueFactor + ParentingSpeedCurveMultiplierOffset))) * TimeHelper.Instance.MusicFixedDeltaTime * 50.0f;
    }

    private float GetCurrentAngle()
    {
        // The result is in units of pi; Drift multiplies it by pi. The curve term is skipped when
        // its duration is 0.
        return _offset_angle_pi + CurrentMovement.DirectionCurve.BaseValue +
                (CurrentMovement.DirectionCurve.CurveDurationFactor == 0 ?
                    0 : CurrentMovement.DirectionCurve.Curve.Evaluate(_movement_time_evaluated / CurrentMovement.DirectionCurve.CurveDurationFactor)
                        * CurrentMovement.DirectionCurve.CurveValueFactor);
    }
}

/*
 * Base for components that spawn pooled Drifter children from Children. Subclasses choose when by
 * calling SpawnChildren from their own timers. Each spawn lays the children out by index with
 * position, angle and speed offsets, and links direction and position parents by walking up
 * MovementParent chains. With DestroyChildrenOnDeath set, it records the children so OnDisable
 * disposes them with this spawner. Enemy spawners scale the number of children by the enemy bullet
 * quantity.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ChildSpawn : CachedMonoBehaviour
{
	public List<Drifter> Children;

	public bool DestroyChildrenOnDeath;
	
	public Vector2 ChildrenPositionOffset;
	public Vector2 CommonChildrenPositionOffset;
	public bool ChildrenPositionSymmetryOffset;
	public int ChildrenPositionSymmetryCountOffset;
	
	public float ChildrenOrientationOffsetPI;
	public bool ChildrenAngleSymmetryOffset;
	public int ChildrenAngleSymmetryCountOffset;
	
	public float ChildrenBaseSpeedOffset;
	public int ChildrenSpeedSymmetryCountOffset;
	
	public float ChildrenSpeedCurveMultiplierOffset;
	
	public float InitialDelay;
	
	public int DirectionParentingOffset;
	public int PositionParentingOffset;
    public int LifeParentingOffset;
	
	enum PARENTING_TYPE
	{
		DIRECTION,
		POSITION
	}
	
	List<Drifter> _instantiated_children;
	MovementParent _movement_parent;
	
	/// <summary>
	/// Subclasses count this down with the music fixed delta time and spawn only once it reaches
	/// zero. OnEnable resets it to InitialDelay.
	/// </summary>
	protected float _initial_delay_remaining;

    int _realCount;
	
	protected override void Awake()
	{
		base.Awake();

		_instantiated_children = new List<Drifter>();
		_movement_parent = GetComponent<MovementParent>();

        _realCount = Children.Count;
        if (CompareTag ("EnemyBullet") || CompareTag("EnemyShip"))
        {
            // For example, 8 children at quantity 0.5 give 4, and the clamp keeps at least one
            // child.
            _realCount = (int)(Children.Count * GameManager.Instance.getEnemyBulletQuantity());
            _realCount = Mathf.Clamp(_realCount, 1, Children.Count);

            if (_realCount > 1)
            {
                // The angle step is 2/count in units of PI, spreading the children over a full
                // turn: 4 children step by 0.5 PI. The Inspector value is overwritten.
                ChildrenOrientationOffsetPI = 2.0f / _realCount;
            }
        }
    }
	
	protected virtual void OnEnable()
	{
		_initial_delay_remaining = InitialDelay;
	}
	
	protected virtual void OnDisable()
	{
		// Disposes every recorded child before clearing, so linked children go away with this
		// spawner.
		for (int i = _instantiated_children.Count - 1; i >= 0; i--)
		{
			_instantiated_children[i].pooledgameobject.Dispose();
		}
		
		_instantiated_children.Clear();
	}
	
	public void Dishinerit(Drifter p_child)
	{
		_instantiated_children.Remove(p_child);
	}
	
	protected void SpawnChildren()
	{
		if (_movement_parent.CanFire())
		{
            // Re-reading the count on each spawn means later edits to Children take effect for
            // player spawners.
            if (CompareTag("Player"))
            {
                _realCount = Children.Count;
            }
			for (int i = 0; i < _realCount; i++)
			{
				if (Children[i] != null)
				{
					PooledGameobject instance = Pool.Instance.GetInstance(Children[i].name);
					
					// The factor is centred on the index. With 4 children and no flags it gives
					// -2, -1, 0, 1. The symmetry flag adds 0.5 to give -1.5..1.5, and the count
					// offset shifts every factor.
					instance.transform.position = 
						(Vector2)transform.position + ChildrenPositionOffset *
							(i - (_realCount / 2.0f) + (ChildrenPositionSymmetryOffset ? 0.5f : 0.0f) + ChildrenPositionSymmetryCountOffset) + CommonChildrenPositionOffset;
					instance.transform.rotation = Quaternion.identity;
					
					Drifter drifter = instance.GetComponent<Drifter>();
					
					// The angle uses the same centred index factor as the position.
					drifter.ParentingAngleOffset =
						ChildrenOrientationOffsetPI * (i - (_realCount / 2.0f) + (ChildrenAngleSymmetryOffset ? 0.5f : 0.0f) + ChildrenAngleSymmetryCountOffset);
					
					// Speed and speed-curve offsets grow linearly with the index and are not
					// centred.
					drifter.ParentingSpeedOffset =
						ChildrenBaseSpeedOffset * (i + ChildrenSpeedSymmetryCountOffset);
					
					drifter.ParentingSpeedCurveMultiplierOffset = ChildrenSpeedCurveMultiplierOffset * i;
					
					// Only parented drifters get a parent. A nonzero offset makes the child follow
					// an ancestor instead of this spawner's own MovementParent.
					drifter.DirectionParent =
						drifter.IsDirectionParented () ? 
							GetMovementParent (_movement_parent, DirectionParentingOffset, PARENTING_TYPE.DIRECTION) : 
							null;
					
					drifter.PositionParent =
						drifter.IsPositionParented () ? 
							GetMovementParent (_movement_parent, PositionParentingOffset, PARENTING_TYPE.POSITION) : 
							null;
					
					drifter.InitializeParentData();
					
					if (DestroyChildrenOnDeath)
					{
						_instantiated_children.Add(drifter);
						
						// The lifelink parent is this spawner, or the ancestor LifeParentingOffset
						// steps up.
						drifter.LifelinkParent = GetSpawnParent (this, LifeParentingOffset);
					}
				}
			}
		}
	}
	
	private MovementParent GetMovementParent(MovementParent p_first_parent, int p_offset, PARENTING_TYPE p_type)
	{
		MovementParent parent = p_first_parent;
		// Steps up p_offset times and returns the first parent for offset 0. Once a step yields
		// null, the result stays null.
		for (int i = 0; i < p_offset; i++)
		{
			if (parent != null)
			{
				switch(p_type)
				{
				case PARENTING_TYPE.DIRECTION:
					parent = parent.GetDirectionParent();
					break;
				case PARENTING_TYPE.POSITION:
					parent = parent.GetPositionParent();
					break;
				}
			}
		}
		
		return parent;
	}
	
	private ChildSpawn GetSpawnParent(ChildSpawn p_first_parent, int p_offset)
	{
		ChildSpawn spawn = p_first_parent;
		for (int i = 0; i < p_offset; i++)
		{
			if (spawn != null)
			{
				// Follows each spawner's own MovementParent to its lifelink parent.
				spawn = spawn._movement_parent.GetLifelinkParent();
			}
		}
		
		return spawn;
	}
}

/*
 * Base for anything a Drifter can follow. The defaults report the transform position, angle zero,
 * no parents and firing allowed; Drifter overrides them so that drifters can act as parents of one
 * another.
 */
using UnityEngine;

public class MovementParent : CachedMonoBehaviour
{
    public virtual Vector2 GetPosition()
    {
        return transform.position;
    }

    public virtual float GetAngleRad()
    {
        return 0.0f;
    }

    public virtual MovementParent GetPositionParent()
    {
        return null;
    }

    public virtual MovementParent GetDirectionParent()
    {
        return null;
    }

    public virtual ChildSpawn GetLifelinkParent()
    {
        return null;
    }

    public virtual bool IsDirectionParented()
    {
        return false;
    }

    public virtual bool IsPositionParented()
    {
        return false;
    }

    public virtual bool CanFire()
    {
        return true;
    }
}

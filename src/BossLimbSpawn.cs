/*
 * A listed entry naming a limb and its spawn offset from the boss. Duplicate copies both, and the
 * copy shares the same limb reference.
 */
using UnityEngine;

[System.Serializable]
public class BossLimbSpawn : IGuiItem, IListGuiItem
{
    [ReflectionGUIField]
    public BossLimb Limb;
    [ReflectionGUIField]
    public Vector2 RelativePosition;

    public BossLimbSpawn()
    {
    }

    public IListGuiItem Duplicate ()
    {
        return new BossLimbSpawn()
        {
            Limb = Limb,
            RelativePosition = RelativePosition,
        };
    }

    public ReflectionGUIAttributes.DrawElement GetDrawDelegate ()
    {
        return null;
    }
}

/*
 * Per-phase movement lists for the boss's drifter. The constructor's empty lists make
 * Boss.NextPhase restore the default movements.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BossMovementSequence : IGuiItem
{
    public List< Movement > Movements;
    public List< int > Loops;
    public List< bool > CanFire;

    public BossMovementSequence()
    {
        Movements = new List< Movement >();
        Loops = new List<int>();
        CanFire = new List<bool>();
    }
}

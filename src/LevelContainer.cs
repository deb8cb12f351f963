using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// A level file: the ships (and scripted steps) to spawn, each at its beat.
/// </summary>
public class LevelContainer
{
    public List<ShipEvent> Events = new List<ShipEvent>();

    /// <summary>
    /// Must run once after loading and before the Director reads Events. The sort is stable, so
    /// events on the same beat keep their file order. An unknown ship name leaves ShipPrefab null.
    /// </summary>
    public void Init()
    {
        Events = Events.OrderBy(e => e.Beats).ToList();

        for (int i = 0; i < Events.Count; i++)
        {
            PooledGameobject prefab = Pool.Instance.GetPrefab(Events[i].ShipName);
            Events[i].ShipPrefab = prefab != null ? prefab.gameObject : null;
        }

        // The last event's beat is the end of the level: past it the Director sends the end
        // sequence, and the progress bar measures against it.
        GameManager.lastBeatsOfLevel = Events.Count > 0 ? Events[Events.Count - 1].Beats : 0f;
    }
}

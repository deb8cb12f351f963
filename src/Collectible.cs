using UnityEngine;

/// <summary>
/// A pickup (tag "Collectible"): when the player's hitbox touches it, it gives what its kind says
/// and goes back to the pool.
/// </summary>
public class Collectible : CachedMonoBehaviour
{
    public enum KIND
    {
        POWER,
        STAR,
        EXTRA_SHIP
    }

    public Collectible.KIND Kind;
    /// <summary>
    /// Power added to the current ship for a POWER pickup; 1 is a whole weapon level.
    /// </summary>
    public float Power = 0.25f;

    private void OnTriggerEnter2D(Collider2D p_collider)
    {
        // Only the active ship's hitbox collects, and only once.
        if (!gameObject.activeSelf || p_collider.GetComponent<PlayerHitbox>() == null)
        {
            return;
        }

        switch (Kind)
        {
            case KIND.POWER:
                ShipSelector.Instance.addPower(Power);
                // The weapon follows the new whole level of the power.
                Squadron.Instance.updateShipPower();
                break;
            case KIND.STAR:
                GameManager.Instance.collectStar();
                break;
            case KIND.EXTRA_SHIP:
                Squadron.Instance.addExtraLife();
                break;
        }

        pooledgameobject.Dispose();
    }
}

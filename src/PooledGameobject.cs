using UnityEngine;

/// <summary>
/// Marks an object handed out by the Pool. Disposing only deactivates it: an inactive instance is
/// free for the next Pool.GetInstance, so disposing twice in a frame is harmless.
/// </summary>
public class PooledGameobject : MonoBehaviour
{
    public void Dispose()
    {
        gameObject.SetActive(false);
    }
}

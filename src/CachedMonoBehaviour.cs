using UnityEngine;

/// <summary>
/// Base for the often used behaviours: the components that others read every frame are looked up
/// once in Awake. Subclasses overriding Awake must call base.Awake().
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
    public PooledGameobject pooledgameobject { get; private set; }
    public Rigidbody2D rigidbody2D { get; private set; }

    protected virtual void Awake()
    {
        pooledgameobject = GetComponent<PooledGameobject>();
        rigidbody2D = GetComponent<Rigidbody2D>();
    }
}

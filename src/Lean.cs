/*
 * Tilts this object around its local Y axis according to how far MonitoredBody moved since the
 * last frame. The X movement is scaled, clamped to LeanLimitsX and eased toward by Elasticity each
 * frame; PlaneOffset adds a fixed -180° Y and 90° Z.
 */
using UnityEngine;

public class Lean : CachedMonoBehaviour
{
    public Vector2 LeanFactor;
    public Vector2 LeanLimitsX;
    public Vector2 LeanLimitsY;
    public float Elasticity;
    public Transform MonitoredBody;
    public bool PlaneOffset;

    private Vector2 _previous_position;

    private Vector2 _delta;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // Capturing the start position makes the first frame's movement zero.
        _previous_position = MonitoredBody.position;
    }

    void Update()
    {
        _delta = (Vector2)MonitoredBody.position - _previous_position;
        _previous_position = MonitoredBody.position;

        // Example: an X movement of 0.1 with LeanFactor.x 100 gives 10°, which is then clamped.
        // Quaternion.Lerp clamps Elasticity to 0..1.
        transform.localRotation = Quaternion.Lerp(transform.localRotation,
            Quaternion.Euler(0, Mathf.Clamp(_delta.x * LeanFactor.x, LeanLimitsX[0], LeanLimitsX[1]) + (PlaneOffset ? -180f : 0), (PlaneOffset ? 90f : 0)),
            Elasticity);
    }

    public void reset()
    {
    }

}

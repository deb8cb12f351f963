/*
 * Tracks a block's vertical extent as Bounds centred on its transform, recentred on enable, every
 * frame, and after each Move or OffsetPosition so Scrolling's edge tests see the new position at
 * once.
 */
using UnityEngine;

public class ScrollingBlock : CachedMonoBehaviour
{
	public float Height;
	private Bounds _bounds;

	public float WidthOffset;
	public float HeightOffset;

	public Bounds CurrentBounds
	{
		get
		{
			return _bounds;
		}
	}

	public PooledGameobject PooledGameobject { get; private set; }

	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
		// Width and depth of 10000 leave only the Height axis mattering; Height is read once here.
		_bounds = new Bounds(transform.position, new Vector3(10000f, Height, 10000f));
		PooledGameobject = GetComponent<PooledGameobject>();
	}

	// Use this for initialization
	private void OnEnable()
	{
		UpdateBounds();
	}

	// Update is called once per frame
	private void Update()
	{
		UpdateBounds();
	}

	private void UpdateBounds()
	{
		_bounds.center = transform.position;
	}

	public void OffsetPosition(Vector3 p_offset)
	{
		transform.position += p_offset;
		UpdateBounds();
	}

	public void Move(Vector3 p_position)
	{
		transform.position = p_position;
		UpdateBounds();
	}
}

/*
 * Scrolls a column of pooled scenery blocks through the screen bounds read in Start. Each unfrozen
 * frame, Update moves every block by the current speed, disposes blocks past the top or bottom
 * edge, and spawns one new block against the entry edge when none covers it. startLevel sets the
 * stage and places the first block. ReachBlock queues a block whose arrival stops scrolling and
 * fires a one-shot callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Scrolling : MonoBehaviour
{
	public List<ScrollingBlock> Blocks;
	public Camera SceneryCamera;
	public Vector3 Speed;
	public AnimationCurve FovCurve;
	public float FovCurveDuration;
	public float MinFov;
	public float MaxFov;

    [Header("Stage List")]
    public ScrollBloc[] blocsList;

    /// <summary>
    /// Copied in Start, so startLevel and the edge tests need Start to have run first.
    /// </summary>
    private Bounds _frustrum_bounds;
	private List<Vector2> _corners;

	private ScrollingBlock _scrolling_block_to_add;
	/// <summary>
	/// Set only when a queued ReachBlock block spawns; while null, scrolling keeps full Speed.
	/// </summary>
	private ScrollingBlock _target_block;
	private float _target_block_offset;
	private Vector3 _slowdown_velocity;
	private Vector3 _current_speed;

	private bool _fov_progress_enabled;

	private Boss.ScrollEndedDelegate _scroll_end_delegate;

	// Propriétés
	private static Scrolling _instance = null;
	public static Scrolling Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<Scrolling>();
			}
			return _instance;
		}
	}

	// Use this for initialization
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	// Use this for initialization
	private void Start()
	{
		_frustrum_bounds = GameBounds.Instance.ScreenBorderBounds;

		_fov_progress_enabled = false;
	}

	// Update is called once per frame
	private void Update()
	{
		if (Director.Instance.gameFreezed) return;

		if (_fov_progress_enabled)
		{
			SceneryCamera.fieldOfView = Mathf.Lerp(MinFov, MaxFov, FovCurve.Evaluate(Time.timeSinceLevelLoad / FovCurveDuration));
		}

		if (_target_block == null)
		{
			_current_speed = Speed;
		}
		else if (IsPastSide(_target_block, 2, _target_block_offset))
		{
			// Once the target's top edge reaches the bottom edge plus the offset, speed eases to
			// zero and the callback runs once, then is cleared so later frames skip it.
			_fov_progress_enabled = false;
			_current_speed = Vector3.SmoothDamp(_current_speed, Vector3.zero, ref _slowdown_velocity, 0.15f);
			if (_scroll_end_delegate != null)
			{
				_scroll_end_delegate();
				_scroll_end_delegate = null;
			}
		}
		else
		{
			_current_speed = Speed;
		}

		// On s'occupe des blocs
		for (int i = 0; i < Blocks.Count; i++)
		{
			Blocks[i].OffsetPosition(_current_speed * Time.deltaTime);
		}



		// On destroy tout ce qui est sorti de l'écran
		bool block_removing_enabled = false;
		// Restarts the scan after each removal because RemoveAt shifts later indices; stops once a
		// full pass removes nothing.
		do
		{
			block_removing_enabled = false;
			for (int i = 0; i < Blocks.Count; i++)
			{
				if (IsPastSide(Blocks[i], 8) || IsPastSide(Blocks[i], 2))
				{
					Blocks[i].PooledGameobject.Dispose();
					Blocks.RemoveAt(i);
					block_removing_enabled = true;
					break;
				}
			}
		}
		while (block_removing_enabled);


		bool block_adding_enabled = true;
		for (int i = 0; i < Blocks.Count; i++)
		{
			// With Speed.y >= 0, blocks rise and enter at the bottom edge (2); otherwise they
			// enter at the top (8).
			if (IsOverlappingSide(Blocks[i], (Speed.y >= 0 ? 2 : 8)))
			{
				block_adding_enabled = false;
				break;
			}
		}

		if (block_adding_enabled)
		{
			ScrollingBlock new_block = null;
			if (_scrolling_block_to_add != null)
			{
				new_block = Pool.Instance.GetInstance(_scrolling_block_to_add.GetComponent<PooledGameobject>()).GetComponent<ScrollingBlock>();
				_target_block = new_block;
			}
			else
			{
				new_block = Pool.Instance.GetInstance(getBlocName()).GetComponent<ScrollingBlock>();
			}

			// Places the new block flush with the farthest covered edge. Example: moving down, top
			// block max y 30, Height 20 and HeightOffset 0 give centre 40, spanning 30 to 50.
			new_block.Move(new Vector3(0f + new_block.WidthOffset, GetFarthestPointCovered((Speed.y >= 0 ? 2 : 8)) + new_block.Height / 2f * (Speed.y >= 0 ? -1f : 1f) + new_block.HeightOffset, 250f));
			_scrolling_block_to_add = null;

			Blocks.Add(new_block);

            testBlockException(new_block);
		}
	}

    // clean all scrollBlocks (used for large zone switch)
    public void cleanBlocks()
    {
        // Destroys, rather than returning to the pool, each Background-tagged object with a
        // PooledGameobject.
        GameObject[] go = GameObject.FindGameObjectsWithTag("Background");
        for (int i = 0; i < go.Length; ++i)
        {
            PooledGameobject pooled = go[i].GetComponent<PooledGameobject>();
            if (pooled != null)
            {
                Destroy(pooled.gameObject);
            }
        }
        Blocks.Clear();
    }

    //one time method who start the game with the level selected
    public void startLevel()
    {
        // currentLevel is one-based into blocsList; Speed.y takes the negated stage speed, so
        // scrolling starts downward.
        int i = GameManager.Instance.currentLevel - 1;
        Speed.y = -blocsList[i].speed;
        SceneryCamera.transform.position = blocsList[i].position;
        ScrollingBlock new_block = Pool.Instance.GetInstance(getBlocName()).GetComponent<ScrollingBlock>();
        new_block.Move(new Vector3(0f + new_block.WidthOffset, _frustrum_bounds.min.y + new_block.Height / 2f + new_block.HeightOffset, 250f));
        Blocks.Add(new_block);
        testBlockException(new_block);
    }

    public void ReachBlock(ScrollingBlock p_block, float p_time, float p_height_offset, Boss.ScrollEndedDelegate p_delegate)
	{
		_scrolling_block_to_add = p_block;
		_target_block_offset = p_height_offset;
		_scroll_end_delegate = p_delegate;
	}

	private bool IsPastSide(ScrollingBlock p_block, int p_direction, float p_offset = 0f)
	{
		// Direction 2 tests the bottom screen edge and 8 the top; p_offset moves that line inward.
		// Example: bottom -50, offset 10, block top -45 is past.
		switch (p_direction)
		{
			case 2:
				return p_block.CurrentBounds.max.y <= (_frustrum_bounds.min.y + p_offset);
			case 8:
				return p_block.CurrentBounds.min.y >= (_frustrum_bounds.max.y - p_offset);
			default:
				return false;
		}
	}

	private bool IsOverlappingSide(ScrollingBlock p_block, int p_direction)
	{
		switch (p_direction)
		{
			// True when the screen edge lies within the block's vertical span.
			case 2:
				return (_frustrum_bounds.min.y <= p_block.CurrentBounds.max.y
					&& _frustrum_bounds.min.y >= p_block.CurrentBounds.min.y);
			case 8:
				return (_frustrum_bounds.max.y <= p_block.CurrentBounds.max.y
					&& _frustrum_bounds.max.y >= p_block.CurrentBounds.min.y);
			default:
				return false;
		}
	}

	private float GetFarthestPointCovered(int p_direction)
	{
		float max;
		switch (p_direction)
		{
			case 2:
				// Starting at 0, an empty list returns 0, and the result never rises above 0 here.
				max = 0f;
				for (int i = 0; i < Blocks.Count; i++)
				{
					max = Mathf.Min(Blocks[i].CurrentBounds.min.y, max);
				}
				return max;
			case 8:
				max = 0f;
				for (int i = 0; i < Blocks.Count; i++)
				{
					max = Mathf.Max(Blocks[i].CurrentBounds.max.y, max);
				}
				return max;
			default:
				return 0f;
		}
	}


    private string getBlocName()
    {
        // isBossLevel also stores the boss bloc id in GameManager.bossBlocTarget, read next.
        if (GameManager.Instance.isBossLevel()){
            return getBlocName(GameManager.bossBlocTarget);
        }
        return getBlocName(-1);
    }

    private string getBlocName(int id)
    {
        int level = GameManager.Instance.currentLevel - 1;
        string stage_name = blocsList[level].name;
		int max = blocsList[level].count + 1;

        // Integer Random.Range excludes its maximum, so count 4 gives 1 to 4, named like _Bloc_03.
        int bloc_number = id < 0 ? UnityEngine.Random.Range(1, max) : id;
        
		return stage_name+"_Bloc_" + bloc_number.ToString("D2");
    }

    // masque les nuages du bloc sur le niveau de boss de la planète 3
	private void testBlockException(ScrollingBlock block)
    {
        if (GameManager.selectedPlanet == 3 && GameManager.Instance.isBossLevel(3, GameManager.selectedZone))
        {
            block.transform.FindChild("Nuages").gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}

/// <summary>
/// Per-stage settings: name prefixes pooled block names, count is the number of numbered blocks,
/// speed is negated into Speed.y, position places the camera.
/// </summary>
[System.Serializable]
public class ScrollBloc
{
    public string name;
    public int count;
    public float speed;
    public Vector3 position = new Vector3(0, 0, -400f);
}

/*
 * Spawns children each time the body has travelled Distance since the last spawn. It sums the path
 * length tick by tick once the initial delay has run out.
 */
using UnityEngine;

public class DistanceChildSpawn : ChildSpawn
{
	public float Distance;
	
	Vector2? _previous_position;
	float _distance_traveled_since_last;
	
	void FixedUpdate()
	{
		_initial_delay_remaining -= TimeHelper.Instance.MusicFixedDeltaTime;
		if (_initial_delay_remaining <= 0f)
		{
			if (_previous_position == null)
			{
				// The first tick after the delay only records a start point, so it adds zero
				// distance.
				_previous_position = rigidbody2D.position;
			}
			
			_distance_traveled_since_last += Vector2.Distance(rigidbody2D.position, _previous_position.Value);
			
			if (_distance_traveled_since_last >= Distance)
			{
				// Resetting to zero drops any overshoot past Distance.
				_distance_traveled_since_last = 0f;
				
				SpawnChildren();
			}
			
			_previous_position = rigidbody2D.position;
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		_previous_position = null;
		_distance_traveled_since_last = 0f;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
	}
}

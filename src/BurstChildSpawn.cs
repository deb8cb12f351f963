/*
 * Fires child spawns at the listed times once the initial delay is over. For enemy bullets it
 * thins the list by the enemy fire rate. It can return itself to the pool once every timing has
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BurstChildSpawn : ChildSpawn
{
	public List<float> Timings;
	public bool DestroyWhenFinished;
	
	float _time_alive;
	int _current_timing;
	int _count;
	float _timing;
	float _jump = 1f;
	
	protected override void Awake()
	{
		base.Awake();

        if (CompareTag("EnemyBullet") && Timings.Count > 0)
        {
            // _count is clamped to 1..Count and _jump is the index stride. For example, 6 timings
            // at rate 0.5 give _count 3 and _jump 2, so indices 0, 2 and 4 fire.
            _count = (int) (Timings.Count * GameManager.Instance.getEnemyFireRate());
            if (_count < 1)
                _count = 1;
            if (_count > Timings.Count)
                _count = Timings.Count;

            _jump = (float)Timings.Count / (float) _count;
        }
	}
	
	void FixedUpdate()
	{
		_initial_delay_remaining -= TimeHelper.Instance.MusicFixedDeltaTime;
		if (_initial_delay_remaining <= 0f)
		{
			_time_alive += TimeHelper.Instance.MusicFixedDeltaTime;
			
			if (DestroyWhenFinished && _current_timing >= Timings.Count)
			{
				pooledgameobject.Dispose();
			}
			else if (_current_timing < Timings.Count && _time_alive >= Timings[_current_timing])
			{
				SpawnChildren();
                // Snapping to the reached timing drops the frame overshoot, so later timings are
                // measured from the list values.
                _time_alive = Timings[_current_timing];
                _timing += _jump;
                _current_timing = Mathf.RoundToInt(_timing);
			}
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		_time_alive = 0f;
        _timing = 0f;
        _current_timing = 0;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
	}
}

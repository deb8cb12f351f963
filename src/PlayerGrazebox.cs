/*
 * Counts the enemy bullets inside the ship's graze circle and, while any remain, raises a grazing
 * score event every cooldown seconds of music time.
 */
using UnityEngine;

public class PlayerGrazebox : MonoBehaviour
{
    public float cooldown;

    private int _numCol = 0;
    private float _timeTick = 0f;
    private CircleCollider2D _collider;

    private void Awake()
    {
        _collider = GetComponent<CircleCollider2D>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("EnemyBullet"))
        {
            _numCol++;

            if (_numCol == 1)
            {
                // Setting the tick to cooldown makes the first graze score on the next Update that
                // is not skipped for invincibility, not after a full cooldown.
                _timeTick = cooldown;
            }
        }
    }

    private void Update()
    {
        if (DebugMode.Instance.Invinciblity)
            return;

        if (_numCol > 0)
        {
            _timeTick += TimeHelper.Instance.MusicDeltaTime;

            if (_timeTick >= cooldown)
            {
                _timeTick = 0f;
                Score.Instance.PushGrazingEvent();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("EnemyBullet"))
        {
            _numCol--;
        }
    }

    public void reset()
    {
        _numCol = 0;
    }

    /// <summary>
    /// Hides MonoBehaviour.enabled so that it switches only the collider; turning it off also sets
    /// the count to zero so no graze carries over.
    /// </summary>
    public new bool enabled
    {
        get { return _collider.enabled; }
        set
        {
            if (_collider.enabled == value)
                return;
            _collider.enabled = value;
            if (!value)
                _numCol = 0;
        }
    }
}

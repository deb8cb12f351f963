using UnityEngine;
using System;

/// <summary>
/// A piece of music that can be started, stopped, paused and resumed, and tells its subscribers
/// when it ends. An asset, so Start is only called by whoever plays it.
/// </summary>
public abstract class Sequence : ScriptableObject
{
    private event Action _end_event;

    protected virtual void OnEnable()
    {
        _end_event = null;
    }

    public abstract void Start();
    public abstract void Stop();
    public abstract void Pause();
    public abstract void Resume();

    public void SubscribeEnd(Action p_handler)
    {
        _end_event += p_handler;
    }

    /// <summary>
    /// Each subscription is served once: the list is emptied before the handlers run, so a
    /// handler may subscribe again for the next end.
    /// </summary>
    protected void FireEndEvent()
    {
        Action handlers = _end_event;
        _end_event = null;
        if (handlers != null)
        {
            handlers();
        }
    }

    protected void ClearEndEvents()
    {
        _end_event = null;
    }
}

/*
 * Turns the left mouse button into down, hold and up events that carry the pointer position in
 * main-camera world space. Callers subscribe handlers, and Update must be called once per frame to
 * poll the button and raise the events.
 */
using UnityEngine;

public class MouseInputInterpreter
{
    public delegate void MouseDownHandler(Vector2 p_position);
    public delegate void MouseHoldHandler(Vector2 p_position);
    public delegate void MouseUpHandler(Vector2 p_position);

    private event MouseHoldHandler _event_hold;
    private event MouseDownHandler _event_down;
    private event MouseUpHandler _event_up;

    public void Update()
    {
        // Nothing is raised while the game is frozen, so a release that happens during a freeze is
        // never reported.
        if (Director.Instance.gameFreezed)
            return;

        // Down and hold cannot both fire in one frame, so hold starts on the frame after the
        // press; up is checked on its own.
        if (Input.GetMouseButtonDown(0))
        {
            if (_event_down != null)
                _event_down(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
        else if (Input.GetMouseButton(0))
        {
            if (_event_hold != null)
                _event_hold(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (_event_up != null)
                _event_up(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }


    public void SubscribeMouseDown(MouseDownHandler p_handler)
    {
        _event_down += p_handler;
    }

    public void SubscribeMouseUp(MouseUpHandler p_handler)
    {
        _event_up += p_handler;
    }

    public void SubscribeMouseHold(MouseHoldHandler p_handler)
    {
        _event_hold += p_handler;
    }

    public void UnsubscribeMouseDown(MouseDownHandler p_handler)
    {
        _event_down -= p_handler;
    }

    public void UnsubscribeMouseUp(MouseUpHandler p_handler)
    {
        _event_up -= p_handler;
    }

    public void UnsubscribeMouseHold(MouseHoldHandler p_handler)
    {
        _event_hold -= p_handler;
    }

    public void clearMouse()
    {
        System.Delegate.RemoveAll(_event_down, _event_down);
        System.Delegate.RemoveAll(_event_hold, _event_hold);
        System.Delegate.RemoveAll(_event_up, _event_up);
        _event_down = null;
        _event_up = null;
        _event_hold = null;
    }
}

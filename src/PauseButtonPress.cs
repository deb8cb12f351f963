/*
 * Forwards a press on this object to the in-game handler as a click on target; releases are
 * ignored.
 */
using UnityEngine;

public class PauseButtonPress : MonoBehaviour
{
    public GameObject target;

    void OnPress(bool pressed)
    {
        if (pressed)
            InGameUIEventHandler.Instance.ClickGameobject(target);
    }
}

using UnityEngine;

public class PauseButtonPress : MonoBehaviour
{
    public GameObject target;

    void OnPress()
    {
        // Dispatch depends on target's name following the Button_<TYPE> pattern.
        InGameUIEventHandler.Instance.ClickGameobject(target);
    }
}

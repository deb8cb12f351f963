using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for UI handlers that dispatch clicks by GameObject name, written as
/// "Button_&lt;TYPE&gt;#&lt;id&gt;".
/// </summary>
public abstract class UIEventHandler : MonoBehaviour
{
    // Define all Click type
    protected enum CLICK_TYPE
    {
        NONE,
        BACK,
        SHIPSELECT,
        BOMB,
        PAUSE
    }

    // Define all Sound type
    protected enum SOUND_TYPE
    {
        NONE,
        CLICK,
        LEVEL,
        PAUSE,
        NEXT_PAGE,
        BACK
    }

    // Define base names of the UI objects
    protected const string _button_base_name = "Button_";
    protected const string _toggle_base_name = "Toggle_";
    protected const string _panel_base_name = "Panel_";

    // Define proxy fields
    List<List<TransitionWidget>> _panel_groups = new List<List<TransitionWidget>>(); // All widget group of the UIEventHandler

    /// <summary>
    /// Ables all inherited classes to implement this method
    /// </summary>
    public abstract void ToggleGameobject(GameObject p_object);
    protected abstract void Click(CLICK_TYPE p_type, int p_id = -1);
    protected abstract void Back();

    /// <summary>
    /// Handle the click notification from UIEvents objects
    /// </summary>
    /// <param name="p_object">P_object.</param>
    public void ClickGameobject(GameObject p_object)
    {
        string name = p_object.name;
        // Example: "Button_ShipSelect#2" gives "SHIPSELECT".
        name = name.Replace(_button_base_name, string.Empty).ToUpper().Split('#')[0];

        // Get Click type corresponding to the name
        CLICK_TYPE type = CLICK_TYPE.NONE;
        for(int i=0; i<Enum.GetNames(typeof(CLICK_TYPE)).Length; ++i)
        {
            if(name.Equals(Enum.GetNames(typeof(CLICK_TYPE))[i]))
            {
                // The index is cast to the enum, which holds only because CLICK_TYPE values are
                // the default 0, 1, 2 and so on in name order.
                type = (CLICK_TYPE)i;
                break;
            }
        }

        // Unmatched names are still passed to Click, as NONE.
        if(type == CLICK_TYPE.NONE)
            Debug.Log("Could not find ClickGameobject Type for button " + name);

        int id = (-1);

        // Read from the full name. It stays -1 without exactly one '#', but becomes 0 when the
        // suffix is not a number.
        if (p_object.name.Split('#').Length == 2)
        {
            int.TryParse(p_object.name.Split('#')[1], out id);
        }

        // Handle clic
        Click(type, id);
    }

    /// <summary>
    /// Plays the SFX.
    /// </summary>
    /// <param name="p_type">P_type.</param>
    protected void PlaySFX(SOUND_TYPE p_type)
    {
        // Nothing is played here.
    }

    //Brings a part of GUI into view.
    protected void BringWidget(TransitionWidget p_widget, bool p_in = true)
    {
        if(p_in)
        {
            p_widget.ComeIn();
        } 
        else 
        {
            p_widget.Leave();
        }
    }

    /// <summary>
    /// Bring a widget into view and hide other widgets from its group.
    /// </summary>
    /// <param name="p_widget_to_bring">P_panel to bring.</param>
    protected void BringWidgetFromGroup(TransitionWidget p_widget_to_bring)
    {
        // Bring widget
        BringWidget(p_widget_to_bring);

        // Find group of widget
        List<TransitionWidget> groupOfPanel = FindGroup(p_widget_to_bring);

        if (groupOfPanel != null)
        {
            // Hide other widget from the group
            for (int i = 0; i < groupOfPanel.Count; ++i)
            {
                if (groupOfPanel[i] != p_widget_to_bring)
                {
                    BringWidget(groupOfPanel[i], false);
                }
            }
        }
        else
        {
            Debug.Log("Could not find group for widget " + p_widget_to_bring.name);
        }
    }

    protected void BringAllWidgetsOfGroup(TransitionWidget p_widget_group, bool p_in)
    {
        // Find group of widget
        List<TransitionWidget> group = FindGroup(p_widget_group);

        if (group != null)
        {
            for (int i = 0; i < group.Count; ++i)
            {
                BringWidget(group[i], p_in);
            }
        }
        else
        {
            Debug.Log("Could not find group for widget " + p_widget_group.name);
        }
    }

    /// <summary>
    /// Finds the group associated to the specified p_widget.
    /// </summary>
    /// <returns>The group.</returns>
    /// <param name="p_widget">P_widget.</param>
    protected List<TransitionWidget> FindGroup(TransitionWidget p_widget)
    {
        if (_panel_groups == null)
            return null;

        for (int i = 0; i < _panel_groups.Count; ++i)
        {
            if (_panel_groups[i].Contains(p_widget))
            {
                return _panel_groups[i];
            }
        }
        return null;
    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {
        // Back runs on each Escape press. Overrides must call base.Update to keep it.
        if (Input.GetKeyDown(KeyCode.Escape))
            Back();
    }
}

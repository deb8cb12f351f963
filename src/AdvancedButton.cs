using UnityEngine.UI;

/// <summary>
/// The Unity UI button used by the shared menu scripts; onClick and interactable are the Button's.
/// </summary>
public class AdvancedButton : Button {
}

/*
 * Shows the shared app-of-the-day icon in a RawImage. Clicks on a Button or AdvancedButton on this
 * object or its parent are sent to the manager. It listens only while enabled, and addOnLoaded
 * hands over an already loaded texture at once.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour {
    public bool AutoCallback = true;

    void Start() {
        if (!AutoCallback) {
            return;
        }
        Button button = GetComponent<Button>();
        if (button == null) {
            button = transform.parent.GetComponent<Button>();
        }
        if (button != null) {
            button.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
        }
        AdvancedButton advancedButton = GetComponent<AdvancedButton>();
        if (advancedButton == null) {
            advancedButton = transform.parent.GetComponent<AdvancedButton>();
        }
        if (advancedButton != null) {
            advancedButton.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
        }
    }

    void OnEnable() {
        AppOfTheDayU5.Instance.addOnLoaded(SetTexture);
    }
    void OnDisable() {
        AppOfTheDayU5.Instance.onloaded-=SetTexture;
    }

    public void SetTexture(Texture t) {
        // Enables the image so it appears once a texture arrives.
        GetComponent<RawImage>().enabled = true;
        GetComponent<RawImage>().texture=t;
    }
}

using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Unity UI counterpart of the banner; shows the icon supplied by AppOfTheDayU5.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class AppOfTheDayTexture : MonoBehaviour {
    public bool AutoCallback = true;

    void Start() {
        if (!AutoCallback) {
            return;
        }
        Button b = GetComponent<Button>();
        if (b == null) {
            // Falls back to a button on the parent; transform.parent must exist when no button is
            // on this object.
            b = transform.parent.GetComponent<Button>();
        }
        if (b != null) {
            b.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
        }
        AdvancedButton b2 = GetComponent<AdvancedButton>();
        if (b2 == null) {
            b2 = transform.parent.GetComponent<AdvancedButton>();
        }
        if (b2 != null) {
            b2.onClick.AddListener(AppOfTheDayU5.Instance.Clicked);
        }
    }

    void OnEnable() {
        // addOnLoaded calls back at once if an icon is already loaded, so late-enabled images
        // still show it.
        AppOfTheDayU5.Instance.addOnLoaded(SetTexture);
    }
    void OnDisable() {
        AppOfTheDayU5.Instance.onloaded-=SetTexture;
    }

    public void SetTexture(Texture t) {
        GetComponent<RawImage>().enabled = true;
        GetComponent<RawImage>().texture=t;
    }
}

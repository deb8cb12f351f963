/*
 * Sets the label from its resource key, then moves the dot left to x = -(width/2) - 6, which is
 * -56 for a width of 100.
 */
using UnityEngine;

public class DotLabel : MonoBehaviour {
    public UISprite dot;
    public TranslatedLabel label;
    public string labelRes;
    
    private void Awake() {
        this.label.setLabelRes(this.labelRes);
        Vector3 position = this.dot.transform.localPosition;
        position.x = -(this.label.width / 2f) - 6f;
        this.dot.transform.localPosition = position;
    }
}

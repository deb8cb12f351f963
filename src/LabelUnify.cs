/*
 * On each enable, sets every label in the array to the smallest font size among them, so the group
 * shares one size; a missing or empty array is skipped.
 */
using UnityEngine;

public class LabelUnify : MonoBehaviour
{
    public UILabel[] labels;

    void OnEnable()
    {
        if (labels == null || labels.Length == 0)
            return;

        int f = labels[0].fontSize;
        for (int i=1;i<labels.Length;++i)
        {
            f = Mathf.Min(f, labels[i].fontSize);
        }
        for (int i = 0; i < labels.Length; ++i)
        {
            labels[i].fontSize = f;
        }
    }
}

/*
 * Crossfades between an on and an off bar widget: enabling brings barOn in and sends barOff out,
 * and disabling does the reverse.
 */
using UnityEngine;

public class UIBar : MonoBehaviour
{
    public TransitionWidget barOn;
    public TransitionWidget barOff;

    public void setEnabled(bool enabled)
    {
        if (enabled)
        {
            barOn.ComeIn();
            barOff.Leave();
        }
        else
        {
            barOn.Leave();
            barOff.ComeIn();
        }
    }
}

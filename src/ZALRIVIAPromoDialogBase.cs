/*
 * Fills the promo dialog from zalrivia.Instance.promoInfo and closes it on Escape with the Close
 * button's three calls in the same order.
 */
using UnityEngine;

public class ZALRIVIAPromoDialogBase : MonoBehaviour {

    public UIPanel PanelItems;
    public UIPanel PanelUI;
    public UILabel Title;
    public UILabel Description;
    public UITexture Icon;

    //setupthe dialog
    public void setDialogDisplay()
    {
        // Must run after promoInfo is filled, since title, description and iconUrl are read from
        // it.
        Title.text = zalrivia.Instance.promoInfo.title;
        Description.text = zalrivia.Instance.promoInfo.description;
        zalrivia.Instance.loadIcon(zalrivia.Instance.promoInfo.iconUrl, Icon);
    }

    #region k

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            zalrivia.Instance.clean(true);
            zalrivia.Instance.closeZALRIVIAItem();
            zalrivia.Instance.broadcastCloseList();
            return;
        }
    }

    #endregion
}

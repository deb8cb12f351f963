/*
 * Maps an Inspector-chosen button type to calls on the zalrivia singleton when the button is
 * clicked; a type with no matching work, such as None, leaves the click without effect.
 */
using UnityEngine;

public class ZALRIVIAButton : MonoBehaviour {

    /// <summary>
    /// Defaults to None, which matches no case in OnClick.
    /// </summary>
    public enumZALRIVIAButonType ZALRIVIAButtonType = enumZALRIVIAButonType.None;

	// Use this for initialization
	void Start () {
	}

    void OnClick()
    {
        switch (ZALRIVIAButtonType)
        {
            case enumZALRIVIAButonType.MoreGames:
                zalrivia.Instance.checkUIRoot();
                zalrivia.Instance.showMoreGames();
                break;
            case enumZALRIVIAButonType.ZALRIVIANews:
                zalrivia.Instance.checkUIRoot();
                zalrivia.Instance.showNews();
                break;
            case enumZALRIVIAButonType.AppOfDay:
                zalrivia.Instance.onClickAppofDay();
                break;
            // Calls DialogDownload first, then closes the item before clean(true), whereas Close
            // runs clean(true) first; the Escape handlers in the panel classes follow Close's
            // order.
            case enumZALRIVIAButonType.OpenFromPromoDialog:
                zalrivia.Instance.DialogDownload();
                zalrivia.Instance.closeZALRIVIAItem();
                zalrivia.Instance.clean(true);
                zalrivia.Instance.broadcastCloseList();
                break;
            case enumZALRIVIAButonType.Close:
                zalrivia.Instance.clean(true);
                zalrivia.Instance.closeZALRIVIAItem();
                zalrivia.Instance.broadcastCloseList();
                break;
            case enumZALRIVIAButonType.RenriVanLogo:
                // The address is fixed here rather than read from the button, and
                // Application.OpenURL hands it to the system.
                string url = "http://m.renrivan.com/?os=android";
                Application.OpenURL(url);
                break;
            case enumZALRIVIAButonType.TEST:
                break;
        }
    }

    public enum enumZALRIVIAButonType
	{
        None,
		MoreGames,
		AppOfDay,
        ZALRIVIANews,
        OpenFromPromoDialog,
        Close,
        RenriVanLogo,
        TEST,
	}
}

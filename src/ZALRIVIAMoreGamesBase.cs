/*
 * Drives the more-games panel: Escape closes it through the zalrivia singleton,
 * ZALRIVIA_ResizeMeImFamous fits the clipped item list and scroll bar to the screen's orientation,
 * and ZALRIVIA_JsonApiLoaded asks for the list to be displayed a moment later.
 */
using System.Collections;
using UnityEngine;

public class ZALRIVIAMoreGamesBase : MonoBehaviour {

    public UIPanel PanelItems;
    public UIPanel PanelUI;

    public GameObject ScrollBarBackGround;
    public GameObject ScrollBarForeGround;
    public GameObject LoadingObj;

    #region k

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            // Same close order as the Close button: clean(true), then closeZALRIVIAItem, then
            // broadcastCloseList.
            zalrivia.Instance.clean(true);
            zalrivia.Instance.closeZALRIVIAItem();
            zalrivia.Instance.broadcastCloseList();
            return;
        }
    }

    #endregion

    public void ZALRIVIA_ResizeMeImFamous()
    {
        //if landscape
        if (Screen.width > Screen.height)
        {
            //limitting items panel
            PanelItems.baseClipRegion = new Vector4(0, -100, 961, 300);
            // baseClipRegion holds center x, center y, width and height: a 961x300 window centered
            // 100 units down, with the panel then placed 90 units up; zero softness gives a hard
            // edge.
            PanelItems.clipping = UIDrawCall.Clipping.SoftClip;
            PanelItems.clipSoftness = new Vector2(0, 0);
            PanelItems.Refresh();
            PanelItems.transform.localPosition = new Vector3(0, 0, 0);
            PanelItems.Refresh();
            PanelItems.transform.localPosition = new Vector3(0, 90, 0);
            PanelItems.Refresh();
            // Clearing clipOffset and calling ResetPosition put the scroll view back at the start
            // of the list after the move.
            PanelItems.clipOffset = Vector2.zero;
            PanelItems.Refresh();
            PanelItems.GetComponent<UIScrollView>().ResetPosition();

            ScrollBarBackGround.GetComponent<UISprite>().width = 14;
            ScrollBarBackGround.GetComponent<UISprite>().height = 300;

            // The foreground is 2 units larger than the background each way, 16x302 over 14x300.
            ScrollBarForeGround.GetComponent<UISprite>().width = 16;
            ScrollBarForeGround.GetComponent<UISprite>().height = 302;
        }
        else
        {
            //limitting items panel
            PanelItems.baseClipRegion = new Vector4(0, -300, 961, 700);
            // Portrait uses a 700-high window centered 300 units down, moves the panel up 300 and
            // uses a 600-high scroll bar.
            PanelItems.clipping = UIDrawCall.Clipping.SoftClip;
            PanelItems.clipSoftness = new Vector2(0, 0);
            PanelItems.Refresh();
            PanelItems.transform.localPosition = new Vector3(0, 0, 0);
            PanelItems.Refresh();
            PanelItems.transform.localPosition = new Vector3(0, 300, 0);
            PanelItems.Refresh();
            PanelItems.clipOffset = Vector2.zero;
            PanelItems.Refresh();
            PanelItems.GetComponent<UIScrollView>().ResetPosition();

            ScrollBarBackGround.GetComponent<UISprite>().width = 14;
            ScrollBarBackGround.GetComponent<UISprite>().height = 600;

            ScrollBarForeGround.GetComponent<UISprite>().width = 16;
            ScrollBarForeGround.GetComponent<UISprite>().height = 602;
        }
    }

    #region stuff

    public void ZALRIVIA_JsonApiLoaded()
    {
        StartCoroutine(reloadMe());
    }

    // The magical reload me
    private IEnumerator reloadMe()
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 DisplayMoreGames is never
        // reached.
        yield return new WaitForSeconds(0.1f);    
	    zalrivia.Instance.uirootZalrivia.DisplayMoreGames();
    }

    #endregion
}

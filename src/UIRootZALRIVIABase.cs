using System.Collections.Generic;
using UnityEngine;
using RenriVan;

/// <summary>
/// The overlay that zalrivia instantiates: its own camera and the news, more games and promo
/// panels, one shown at a time and filled from zalrivia.Instance.api.
/// </summary>
public class UIRootZALRIVIABase : MonoBehaviour {

	public GameObject CameraRoot;

	public ZALRIVIANewsBase news;
	public ZALRIVIAMoreGamesBase moreGames;
	public ZALRIVIAPromoDialogBase promoDialog;

	// list entries, added under the panel's PanelItems
	public ZALRIVIANewsItem newsItemPrefab;
	public ZALRIVIAMoreGameItem moreGameItemPrefab;
	public float itemHeight = 150;

	List<GameObject> items = new List<GameObject>();

	void Awake(){
		hidePanels();
	}

	void hidePanels(){
		news.gameObject.SetActive(false);
		moreGames.gameObject.SetActive(false);
		promoDialog.gameObject.SetActive(false);
	}

	void clearItems(){
		foreach(GameObject go in items)
			Destroy(go);
		items.Clear();
	}

	// closes everything; the lists can be opened again
	public void clean(){
		clearItems();
		hidePanels();
		zalrivia.Instance.newsLoaded = false;
		zalrivia.Instance.moreGamesLoaded = false;
	}

	void show(GameObject panel){
		clearItems();
		hidePanels();
		panel.SetActive(true);
	}

	GameObject addItem(UIPanel panel, GameObject prefab){
		GameObject go = NGUITools.AddChild(panel.gameObject, prefab);
		go.SetActive(true);
		go.transform.localPosition = new Vector3(0, -items.Count*itemHeight, 0);
		items.Add(go);
		return go;
	}

	public void DisplayNews(){
		show(news.gameObject);
		foreach(ItemNews n in zalrivia.Instance.api.news){
			ZALRIVIANewsItem item = addItem(news.PanelItems, newsItemPrefab.gameObject).GetComponent<ZALRIVIANewsItem>();
			item.title.text = n.NewsTitle;
			item.descr.text = n.NewsDesc;
			item.date.text = n.NewsDate.ToShortDateString();
			item.id = n.NewsID;
			item.url = string.IsNullOrEmpty(n.NewsUrlLink) ? n.NewsUrlMarket : n.NewsUrlLink;
			zalrivia.Instance.loadIcon(n.imgUrl, item.icone);
		}
		news.LoadingObj.SetActive(false);
		news.ZALRIVIA_ResizeMeImFamous();
		zalrivia.Instance.broadcastOpenList();
	}

	public void DisplayMoreGames(){
		show(moreGames.gameObject);
		foreach(ItemMoreGames g in zalrivia.Instance.api.moregames){
			ZALRIVIAMoreGameItem item = addItem(moreGames.PanelItems, moreGameItemPrefab.gameObject).GetComponent<ZALRIVIAMoreGameItem>();
			item.title.text = g.title;
			// games already on the device can be played, the others downloaded
			item.descr.text = ZALRIVIAStrings.Instance.getWord(zalrivia.isPackageNameInDevice(g.pname) ? "Play" : "Download");
			item.id = items.Count;
			item.url = g.urlMarket;
			item.pname = g.pname;
			zalrivia.Instance.loadIcon(g.urlImg, item.icone);
		}
		moreGames.LoadingObj.SetActive(false);
		moreGames.ZALRIVIA_ResizeMeImFamous();
		zalrivia.Instance.broadcastOpenList();
	}

	public void DisplayPromoDialog(){
		show(promoDialog.gameObject);
		promoDialog.setDialogDisplay();
		zalrivia.Instance.broadcastOpenList();
	}

	// sent to every active object of the overlay, e.g. ZALRIVIA_JsonApiLoaded to the open list
	public void BroadcastMsgZALRIVIA(string msg){
		BroadcastMessage(msg, SendMessageOptions.DontRequireReceiver);
	}
}

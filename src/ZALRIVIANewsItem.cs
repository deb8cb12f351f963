using UnityEngine;

public class ZALRIVIANewsItem : MonoBehaviour {

	public UILabel title;
    public UILabel descr;
    public UILabel date;
	public UITexture icone;
    [HideInInspector]
	public int id;
    [HideInInspector]
    public string url;
    [HideInInspector]
    public string pname;

    void OnClick()
    {
        // A click passes this item, with its id, url and pname, to zalrivia.
        zalrivia.Instance.newsDownload(this);
    }

}

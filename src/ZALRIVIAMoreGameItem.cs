using UnityEngine;

public class ZALRIVIAMoreGameItem : MonoBehaviour {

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

    /// <summary>
    /// A click hands this item, with its id, url and pname, to zalrivia.
    /// </summary>
    void OnClick()
    {
        zalrivia.Instance.moreGamesDownload(this);
    }
	
}

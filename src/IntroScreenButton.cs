/*
 * A clickable UI item that either loads the next intro scene or, as a list entry, opens its stored
 * URL and reports the click. IntroScreenImageCacheManager fills its label, texture and URL through
 * setImageAndLabelInList, and cleanImageAndLabelInList empties them.
 */
using UnityEngine;

public class IntroScreenButton: MonoBehaviour
{
	public UILabel label;
	public UITexture texture;
	public MagmaIntroScreen.preHome.preHomeItem itemFromApi;
    
    public enum IntroScreenButtonType
    {
        None, PlayNow, ListItem
    }
    public IntroScreenButtonType introScreenButtonType = IntroScreenButtonType.None; 
	public string urlClick = string.Empty;
	public string pname = string.Empty;

	void OnClick() 
	{
		Debug.Log("click ! ");
		switch(introScreenButtonType){
		case IntroScreenButtonType.PlayNow:
			MagmaIntroScreen.Instance.loadNextScene();
			break;
		case IntroScreenButtonType.ListItem:
			// An entry whose URL was cleared or never set ignores clicks, so no click is reported
			// for it.
			if (urlClick != string.Empty){
				Application.OpenURL(urlClick);
				MagmaIntroScreen.Instance.preHomeClick(itemFromApi);
            }
			break;
		}
    }
	
	public void cleanImageAndLabelInList()
	{
		label.text = string.Empty;
		urlClick = string.Empty;
		texture.mainTexture = null;
    }

	public void setImageAndLabelInList(byte[] b, string text, string urlMarket){
		label.text = text;
		if (b != null){
			// LoadImage replaces the 75x75 size with the decoded image's own dimensions.
			Texture2D t = new Texture2D(75,75, TextureFormat.ARGB32, false); // Use 75 if the image size was bugged
			t.LoadImage(b);
			texture.mainTexture = t;
		}
		urlClick = urlMarket;
    }
}

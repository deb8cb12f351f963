using UnityEngine;

/// <summary>
/// Scene 0, Intro: MagmaIntroScreen loads the Menus scene in the background while it shows the
/// promoted games (fetched from the network, so empty offline), a progress label and the
/// "play now" button, named PlayNow, that goes on to the menus. ABTesting draws the player's A/B group.
/// </summary>
public static class IntroScene
{
	public static void Build()
	{
		Kept.Ensure();
		Make.depth = 0;
		Make.Add<IntroScreenImageCacheManager>(Make.Node(null, "ImageCacheManager"));
		ABTesting ab = Make.Add<ABTesting>(Make.Node(null, "ABTesting"));
		ab.ngroups = 2;
		ab.repartitions = new int[] { 50, 50 };
		ab.version = "1";
		Transform root = Scenes.UIRoot();
		Transform intro = Make.Node(root, "IntroScreen").transform;
		Make.Label(intro, "Title", 0, 330, "res_intro_title");

		// The promoted games: a clipped, scrolling row filled from the list item prefab.
		GameObject list = Make.Node(intro, "List", 0, 100);
		UIPanel panel = Make.Add<UIPanel>(list);
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.baseClipRegion = new Vector4(0, 0, 480, 300);
		UIWrapContent wrap = Make.Add<UIWrapContent>(Make.Node(list.transform, "Grid", -160, 0));
		wrap.itemSize = 160;

		GameObject slider = Make.Node(intro, "Slider", 0, -200);
		Make.Sprite(slider.transform, "Background", 0, 0, "Progress_Bar", 300, 20);
		UILabel progress = Make.Text(intro, "Progress", 0, -240, "");

		UISprite play = Make.Sprite(intro, "PlayNow", 0, -320, "Button_Play", 220, 70);
		Make.Box(play.gameObject, play.width, play.height);
		IntroScreenButton playNow = Make.Add<IntroScreenButton>(play.gameObject);
		playNow.label = Make.Label(play.transform, "Label", 0, 0, "res_playnow").GetComponent<UILabel>();
		playNow.introScreenButtonType = IntroScreenButton.IntroScreenButtonType.PlayNow;

		// The prefab of a promoted game: an inactive root, copied into the row by jsonReady.
		GameObject item = Make.Node(null, "ListItem");
		item.SetActive(false);
		Make.Sprite(item.transform, "Frame", 0, 0, "Item_Frame", 140, 180);
		Make.Box(item, 140, 180);
		IntroScreenButton button = Make.Add<IntroScreenButton>(item);
		button.texture = Make.Add<UITexture>(Make.Node(item.transform, "Icon", 0, 20));
		button.label = Make.Text(item.transform, "Name", 0, -70, "");
		button.introScreenButtonType = IntroScreenButton.IntroScreenButtonType.ListItem;

		MagmaIntroScreen screen = Make.Add<MagmaIntroScreen>(intro.gameObject);
		screen.PackageName = "com.renrivan.game.Squadron";
		screen.prefabButtonForList = item;
		screen.wrapContent = wrap;
		screen.uiScrollView = Make.Add<UIScrollView>(list);
		screen.uiSlider = Make.Add<UISlider>(slider);
		screen.labelProgress = progress;
		Scenes.Done(root);
	}
}

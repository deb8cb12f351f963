using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small builders for the scenes: objects, NGUI widgets with their inspector values, tweens, and
/// the delegates the editor would join. Positions are NGUI pixels from the screen centre.
/// </summary>
public static class Make
{
	/// <summary>Draw depth given to the widgets made next (popups go above the pages).</summary>
	public static int depth;

	public static GameObject Node(Transform parent, string name, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>An empty widget: a container whose alpha its children share.</summary>
	public static UIWidget Widget(Transform parent, string name, float x = 0, float y = 0)
	{
		UIWidget w = Add<UIWidget>(Node(parent, name, x, y));
		w.depth = depth;
		return w;
	}

	public static UISprite Sprite(Transform parent, string name, float x, float y, string sprite, int w = 100, int h = 100)
	{
		UISprite s = Add<UISprite>(Node(parent, name, x, y));
		s.spriteName = sprite;
		s.width = w;
		s.height = h;
		s.depth = depth;
		return s;
	}

	public static UITexture Texture(Transform parent, string name, float x, float y, string path, int w = 480, int h = 800)
	{
		UITexture t = Add<UITexture>(Node(parent, name, x, y));
		t.mainTexture = (Texture2D)Resources.Load(path, typeof(Texture2D));
		t.width = w;
		t.height = h;
		t.depth = depth;
		return t;
	}

	/// <summary>A plain label showing text as it is.</summary>
	public static UILabel Text(Transform parent, string name, float x, float y, string text)
	{
		UILabel l = Add<UILabel>(Node(parent, name, x, y));
		l.text = text;
		l.depth = depth + 1;
		return l;
	}

	/// <summary>A label translated from key ("" for one the code fills).</summary>
	public static TranslatedLabel Label(Transform parent, string name, float x, float y, string key)
	{
		UILabel l = Text(parent, name, x, y, "");
		TranslatedLabel t = Add<TranslatedLabel>(l.gameObject);
		t.labelRes = key;
		return t;
	}

	/// <summary>A disabled tween (the editor's way for transitions), started by the code.</summary>
	public static T Tween<T>(GameObject go, float duration, float delay = 0) where T : UITweener
	{
		T t = Add<T>(go);
		t.duration = duration;
		t.delay = delay;
		t.enabled = false;
		return t;
	}

	public static TweenAlpha Fade(GameObject go, float from, float to, float duration, float delay = 0)
	{
		TweenAlpha t = Tween<TweenAlpha>(go, duration, delay);
		t.from = from;
		t.to = to;
		return t;
	}

	public static TweenPosition Move(GameObject go, Vector3 from, Vector3 to, float duration, float delay = 0)
	{
		TweenPosition t = Tween<TweenPosition>(go, duration, delay);
		t.from = from;
		t.to = to;
		return t;
	}

	public static TweenColor Tint(GameObject go, Color from, Color to, float duration)
	{
		TweenColor t = Tween<TweenColor>(go, duration);
		t.from = from;
		t.to = to;
		return t;
	}

	public static TweenScale Scale(GameObject go, Vector3 from, Vector3 to, float duration, float delay = 0)
	{
		TweenScale t = Tween<TweenScale>(go, duration, delay);
		t.from = from;
		t.to = to;
		return t;
	}

	/// <summary>The TransitionWidget over the tweens already on go; its first tween's end runs onFinish.</summary>
	public static TransitionWidget Transition(GameObject go, params EventDelegate.Callback[] onFinish)
	{
		UITweener[] tweens = go.GetComponents<UITweener>();
		foreach (EventDelegate.Callback c in onFinish)
			EventDelegate.Add(tweens[0].onFinished, c);
		return Add<TransitionWidget>(go);
	}

	/// <summary>A touchable box the size of the widget on go.</summary>
	public static BoxCollider2D Box(GameObject go, float w, float h)
	{
		BoxCollider2D b = Add<BoxCollider2D>(go);
		b.size = new Vector2(w, h);
		return b;
	}

	public static UIButton OnClick(GameObject go, EventDelegate.Callback onClick)
	{
		UIButton b = go.GetComponent<UIButton>() ?? Add<UIButton>(go);
		if (onClick != null)
			EventDelegate.Add(b.onClick, onClick);
		return b;
	}

	/// <summary>
	/// A menu button named after its type: sprite, collider, NGUI button joined to the page's
	/// clickHandler, and (label key not null) a translated label. With fade, it comes in and out
	/// by a TweenAlpha (and a slide from slide, when given) under a TransitionWidget ending on
	/// MenuButton.onFinish; shown, it starts at the end of its transition (EndPositionAtStart).
	/// Without fade it stays as it is.
	/// </summary>
	public static T Button<T>(Transform parent, MenuButton.ButtonType type, float x, float y, string sprite, string key,
		System.Action<MenuButton> click, bool fade = true, Vector3? slide = null, int w = 160, int h = 60,
		bool shown = false, string name = null) where T : MenuButton
	{
		UISprite s = Sprite(parent, name ?? type.ToString(), x, y, sprite, w, h);
		GameObject go = s.gameObject;
		Box(go, w, h);
		if (key != null)
			Label(go.transform, "Label", 0, 0, key);
		T b = Add<T>(go);
		b.type = type;
		b.disabledSprite = "";
		b.EndPositionAtStart = shown;
		OnClick(go, click == null ? null : (EventDelegate.Callback)(() => click(b))).normalSprite = sprite;
		if (fade)
		{
			Fade(go, 0, 1, 0.3f);
			if (slide != null)
				Move(go, slide.Value, Vector3.zero, 0.3f);
			Transition(go, b.onFinish);
		}
		return b;
	}

	public static MenuButton Button(Transform parent, MenuButton.ButtonType type, float x, float y, string sprite, string key,
		System.Action<MenuButton> click, bool fade = true, Vector3? slide = null, int w = 160, int h = 60, bool shown = false)
	{
		return Button<MenuButton>(parent, type, x, y, sprite, key, click, fade, slide, w, h, shown);
	}

	/// <summary>A full screen black texture fading to alpha, inactive until shown.</summary>
	public static TransitionWidget Fader(Transform parent, string name, float alpha, bool commit)
	{
		UITexture t = Texture(parent, name, 0, 0, "Textures/Black");
		t.color = new Color(0, 0, 0, 0);
		Tint(t.gameObject, new Color(0, 0, 0, 0), new Color(0, 0, 0, alpha), 0.3f);
		TransitionWidget tw = null;
		tw = commit ? Transition(t.gameObject, () => tw.CommitTransition()) : Transition(t.gameObject);
		t.gameObject.SetActive(false);
		return tw;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	public static Color Rgb(float r, float g, float b, float a = 1)
	{
		return new Color(r, g, b, a);
	}
}

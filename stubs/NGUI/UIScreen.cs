// Stand-in only (no NGUI counterpart): the "renderer" that lists what a person would see of the NGUI and UnityEngine.UI widgets and of OnGUI.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class UIScreen
{
	struct Item
	{
		public Vector2 pos;
		public string line;
	}

	/// <summary>
	/// One line per visible widget: `label "text"`, `sprite name`, `texture name`, each followed by
	/// `at (x, y)` in screen pixels (UIRoot.ToScreen of its centre). Visible means the object is
	/// active in hierarchy, the component enabled, the alpha with every UIRect above it above 0,
	/// its scale not zero, and something to show (text, sprite name, texture). Sorted by y
	/// descending, then x, then the line. World sprites (SpriteRenderer) follow the main camera.
	/// Then what OnGUI drew last frame, in its order: `gui box|label|button "text"`.
	/// </summary>
	public static string Describe()
	{
		List<Item> items = new List<Item>();
		foreach (UIWidget w in Object.FindObjectsOfType<UIWidget>())
		{
			if (!w.enabled || !w.gameObject.activeInHierarchy || w.finalAlpha <= 0.001f) continue;
			string what = null;
			if (w is UILabel) what = string.IsNullOrEmpty(((UILabel)w).text) ? null : Label(((UILabel)w).text);
			else if (w is UISprite) what = string.IsNullOrEmpty(((UISprite)w).spriteName) ? null : "sprite " + ((UISprite)w).spriteName;
			else if (w is UITexture) what = ((UITexture)w).mainTexture == null ? null : "texture " + ((UITexture)w).mainTexture.name;
			// A tint (such as a greyed button) shows as its colour.
			if (what != null && (w.color.r < 1f || w.color.g < 1f || w.color.b < 1f)) what += " #" + Hex(w.color);
			Add(items, w.transform, what);
		}
		foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
		{
			if (!g.enabled || !g.gameObject.activeInHierarchy || g.color.a <= 0.001f) continue;
			string what = null;
			if (g is Text) what = string.IsNullOrEmpty(((Text)g).text) ? null : Label(((Text)g).text);
			else if (g is RawImage) what = ((RawImage)g).texture == null ? null : "texture " + ((RawImage)g).texture.name;
			Add(items, g.transform, what);
		}
		// World sprites (ships, enemies, shots, pickups) where the main camera puts them on the screen.
		Camera cam = Camera.main;
		foreach (SpriteRenderer r in cam == null ? new SpriteRenderer[0] : Object.FindObjectsOfType<SpriteRenderer>())
		{
			Vector3 p = cam.WorldToScreenPoint(r.transform.position);
			if (r.enabled && r.sprite != null && r.color.a > 0.001f && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
				Put(items, p, "sprite " + r.sprite.name);
		}
		items.Sort((a, b) =>
			a.pos.y != b.pos.y ? b.pos.y.CompareTo(a.pos.y) :
			a.pos.x != b.pos.x ? a.pos.x.CompareTo(b.pos.x) :
			string.CompareOrdinal(a.line, b.line));
		StringBuilder sb = new StringBuilder();
		foreach (Item it in items) sb.Append(it.line).Append('\n');
		foreach (string d in GUILayout.drawn) sb.Append("gui ").Append(d).Append('\n');
		return sb.ToString();
	}

	static string Hex(Color c)
	{
		Color32 c32 = c;
		return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
	}

	static string Label(string text)
	{
		return "label \"" + text.Replace("\n", "\\n") + "\"";
	}

	static void Add(List<Item> items, Transform t, string what)
	{
		if (what == null) return;
		Vector2 p = UIRoot.ToScreen(t, Vector3.zero);
		// Squashed to nothing on an axis: nothing to see.
		if ((UIRoot.ToScreen(t, Vector3.right) - p).magnitude < 1e-4f || (UIRoot.ToScreen(t, Vector3.up) - p).magnitude < 1e-4f) return;
		// Off the screen (a page slid away): nothing to see.
		if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) return;
		Put(items, p, what);
	}

	static void Put(List<Item> items, Vector2 p, string what)
	{
		p = new Vector2((float)System.Math.Round(p.x), (float)System.Math.Round(p.y));
		Item it;
		it.pos = p;
		it.line = what + " at (" + p.x.ToString(CultureInfo.InvariantCulture) + ", " + p.y.ToString(CultureInfo.InvariantCulture) + ")";
		items.Add(it);
	}
}

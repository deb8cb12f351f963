// Stand-in for NGUI's UICamera and UIButton: touch dispatch to the UI object with an enabled collider under the finger.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put on the UI camera object. Each frame it reads the mouse button 0 / finger from Input: a press
/// on a UI object (inside a UIRoot or Canvas tree, active, with an enabled collider) sends it
/// OnPress(true); the release sends OnPress(false), then OnClick if the finger is still on it.
/// A touch on no such object is left to whoever reads Input. Positions follow UIRoot.ToScreen.
/// Hit shapes: BoxCollider2D and CircleCollider2D as set; a 3D BoxCollider covers the rectangle
/// of the UIWidget on its object (width x height, centred). The highest widget depth wins.
/// </summary>
public class UICamera : MonoBehaviour
{
	static List<UICamera> mActive = new List<UICamera>();
	static GameObject mPressed;
	static Vector2 mPressPos;

	void OnEnable() { mActive.Add(this); }
	void OnDisable() { mActive.Remove(this); }

	void Update()
	{
		// Several UI cameras share one finger: the first enabled one handles it.
		if (mActive.Count == 0 || mActive[0] != this) return;

		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			mPressed = Raycast(pos);
			mPressPos = pos;
			Notify(mPressed, "OnPress", true);
		}
		if (Input.GetMouseButtonUp(0) && mPressed != null)
		{
			GameObject go = mPressed;
			mPressed = null;
			Notify(go, "OnPress", false);
			// A drag (a swipe) is no click.
			if (Raycast(pos) == go && (pos - mPressPos).magnitude <= 40f) Notify(go, "OnClick", null);
		}
	}

	/// <summary>
	/// Presses and releases go as a finger on it would: OnPress(true), OnPress(false), OnClick,
	/// and a UnityEngine.UI Button's onClick. False (and nothing sent) when go is not active or has
	/// no enabled collider, as a finger could not hit it then.
	/// </summary>
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy || !HasLiveCollider(go)) return false;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		UnityEngine.UI.Button b = go.GetComponent<UnityEngine.UI.Button>();
		if (b != null && b.enabled && b.interactable) b.onClick.Invoke();
		return true;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static bool HasLiveCollider(GameObject go)
	{
		foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) return true;
		foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) return true;
		return false;
	}

	/// <summary>
	/// The topmost UI object whose enabled collider contains the screen point, or null.
	/// </summary>
	public static GameObject Raycast(Vector2 screen)
	{
		GameObject best = null;
		int bestDepth = int.MinValue;
		List<Component> hits = new List<Component>();
		foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled && Contains(c, screen)) hits.Add(c);
		foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled && Contains(c, screen)) hits.Add(c);
		foreach (Component c in hits)
		{
			if (!c.gameObject.activeInHierarchy || !UIRoot.IsUnderRoot(c.transform)) continue;
			int d = Depth(c.transform);
			if (d >= bestDepth)
			{
				best = c.gameObject;
				bestDepth = d;
			}
		}
		return best;
	}

	static int Depth(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIWidget w = t.GetComponent<UIWidget>();
			if (w != null) return w.depth;
		}
		return 0;
	}

	static bool Contains(Component c, Vector2 p)
	{
		Transform t = c.transform;
		BoxCollider2D box = c as BoxCollider2D;
		if (box != null) return InRect(t, box.offset, box.size, p);
		CircleCollider2D circle = c as CircleCollider2D;
		if (circle != null)
		{
			Vector2 centre = UIRoot.ToScreen(t, circle.offset);
			float r = (UIRoot.ToScreen(t, circle.offset + new Vector2(circle.radius, 0f)) - centre).magnitude;
			return (p - centre).magnitude <= r;
		}
		UIWidget w = c.GetComponent<UIWidget>();
		if (c is BoxCollider && w != null) return InRect(t, Vector2.zero, new Vector2(w.width, w.height), p);
		return false;
	}

	// The rectangle centre +- size/2 in t's space, taken to the screen, holds p (any rotation or flip).
	static bool InRect(Transform t, Vector2 centre, Vector2 size, Vector2 p)
	{
		Vector2 h = size * 0.5f;
		Vector2[] q = {
			UIRoot.ToScreen(t, centre + new Vector2(-h.x, -h.y)), UIRoot.ToScreen(t, centre + new Vector2(h.x, -h.y)),
			UIRoot.ToScreen(t, centre + new Vector2(h.x, h.y)), UIRoot.ToScreen(t, centre + new Vector2(-h.x, h.y)) };
		int sign = 0;
		for (int i = 0; i < 4; i++)
		{
			Vector2 a = q[i], b = q[(i + 1) % 4];
			float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
			int s = cross > 0f ? 1 : cross < 0f ? -1 : 0;
			if (s == 0) continue;
			if (sign == 0) sign = s;
			else if (s != sign) return false;
		}
		// A rectangle squashed to nothing (scale 0) cannot be hit.
		return sign != 0;
	}
}

/// <summary>
/// Runs its onClick delegates when its object gets OnClick, if this component is enabled.
/// </summary>
public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

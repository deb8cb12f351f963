// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIDrawCall, UIAtlas, UIRoot): plain data, nothing is drawn.
using UnityEngine;

/// <summary>
/// Anything with an alpha; what is seen is the product with every UIRect above it.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) a *= r.alpha;
			}
			return a;
		}
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	/// <summary>Draw order: the higher one is on top and takes the touch.</summary>
	public int depth;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>Nothing is ever drawn here, so there is no draw call.</summary>
	public UIDrawCall drawCall { get { return null; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	public Font trueTypeFont;

	public void SetDirty() { }
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public void Refresh() { }
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip,
	}

	public Material dynamicMaterial;
}

public class UIAtlas : MonoBehaviour { }

/// <summary>
/// Marks the top of a UI tree. Widget positions are NGUI pixels in the root's space: (0,0) is the
/// screen centre and y goes up, so screen = (x + Screen.width/2, y + Screen.height/2). A Canvas
/// (UnityEngine.UI) is a root the same way. The root's own transform is not applied.
/// </summary>
public class UIRoot : MonoBehaviour
{
	internal static bool IsRoot(Transform t)
	{
		return t.GetComponent<UIRoot>() != null || t.GetComponent<Canvas>() != null;
	}

	/// <summary>
	/// Whether the object is inside a UI tree (it or a parent holds a UIRoot or a Canvas).
	/// </summary>
	public static bool IsUnderRoot(Transform t)
	{
		for (; t != null; t = t.parent) if (IsRoot(t)) return true;
		return false;
	}

	/// <summary>
	/// A point given in t's local space, in screen pixels (bottom-left origin).
	/// </summary>
	public static Vector2 ToScreen(Transform t, Vector3 local)
	{
		Vector3 p = local;
		for (; t != null && !IsRoot(t); t = t.parent)
		{
			p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
		}
		return new Vector2(p.x + Screen.width * 0.5f, p.y + Screen.height * 0.5f);
	}
}

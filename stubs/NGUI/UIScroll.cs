// Stand-in for NGUI's UISlider, UIScrollView, UIWrapContent and NGUITools.AddChild: plain, no dragging or drawing.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

/// <summary>
/// Scrolling moves the panel on this object and shifts its clip region the other way, so the
/// clipped window stays put while the content slides.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>
	/// The content starts where the panel now is; nothing to undo.
	/// </summary>
	public void ResetPosition() { }
}

/// <summary>
/// Lays its children out in one row, itemSize apart, in name order.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	public void SortAlphabetically()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) children.Add(transform.GetChild(i));
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(i * itemSize, 0f, 0f);
	}

	/// <summary>
	/// Nothing is recycled here: every child keeps its place in the row.
	/// </summary>
	public void WrapContent() { }
}

public static class NGUITools
{
	/// <summary>
	/// A copy of prefab under parent, at the parent's origin, keeping the prefab's name, active.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.name = prefab.name;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		return go;
	}
}

// Stands in for NGUI's (Tasharen) UIGrid and UITable: they lay their active children out in order (by name
// when sorted) when repositionNow is set or Reposition() is called.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = ActiveChildren(transform, sorted);
		for (int i = 0; i < children.Count; i++)
		{
			float z = children[i].localPosition.z;
			children[i].localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
		}
		repositionNow = false;
	}

	internal static List<Transform> ActiveChildren(Transform parent, bool sorted)
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in parent)
			if (child.gameObject.activeSelf) children.Add(child);
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));
		return children;
	}
}

public class UITable : UIWidgetContainer
{
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow) Reposition();
	}

	// Stacks the children downward, each taking its widget's height plus padding above and below.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in UIGrid.ActiveChildren(transform, sorted))
		{
			UIWidget w = child.GetComponentInChildren<UIWidget>();
			child.localPosition = new Vector3(padding.x, -(y + padding.y), child.localPosition.z);
			y += (w != null ? w.height : 0) + padding.y * 2f;
		}
		repositionNow = false;
	}
}

// Stand-in for NGUI (Tasharen, 3.x): lists — UIGrid, UIScrollView, UICenterOnChild.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }
	public Arrangement arrangement;
	public Sorting sorting;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true;
	bool mReposition;

	public bool repositionNow { get { return mReposition; } set { mReposition = value; } }

	void Start() { Reposition(); }
	void Update() { if (mReposition) Reposition(); }

	// Active children (all when !hideInactive), sorted per `sorting`.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in GetChildListEx()) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	// Project-local addition: every child, inactive ones too, in hierarchy order.
	public List<Transform> GetChildListEx()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	// Cells from the top-left: x grows right, y grows down; a new line after maxPerLine (0 = one line).
	public virtual void Reposition()
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public Movement movement;
	bool mHomeSet;
	Vector3 mHome;

	void Awake() { Home(); }
	// Where the content was laid out: the start of the content, with the view's centre at its origin.
	internal Vector3 Home()
	{
		if (!mHomeSet) { mHomeSet = true; mHome = transform.localPosition; }
		return mHome;
	}
	public void ResetPosition() { transform.localPosition = Home(); }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;

	// Moves the scroll view above so that target sits at the view's centre (at once, no spring), then onCenter.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv != null && target != null)
		{
			Transform t = sv.transform;
			t.localPosition = sv.Home();
			Vector3 d = t.position - target.position;
			if (sv.movement == UIScrollView.Movement.Horizontal) d.y = 0f;
			else if (sv.movement == UIScrollView.Movement.Vertical) d.x = 0f;
			d.z = 0f;
			t.position += d;
		}
		if (onCenter != null) onCenter(target != null ? target.gameObject : null);
	}
}

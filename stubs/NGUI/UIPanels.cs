// Stand-in for NGUI's UIRoot, UIPanel, UIDraggablePanel, SpringPanel, UITable and UIGrid, written from its callers in src/.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	void Update()
	{
		float s = 2f / manualHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

public class UIPanel : MonoBehaviour
{
	public delegate void OnChangeDelegate();
	public OnChangeDelegate onChange;
	public Vector4 clipRange;
	Vector3 mLastPos;

	void LateUpdate()
	{
		Vector3 p = transform.position;
		if (p == mLastPos) return;
		mLastPos = p;
		if (onChange != null) onChange();
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	// Centres the clip area on the point (x, y) of the content's bounds (0,0 top left, 1,1 bottom right).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 cr = panel.clipRange;
		cr.x = Mathf.Lerp(b.min.x + cr.z * 0.5f, b.max.x - cr.z * 0.5f, x);
		cr.y = Mathf.Lerp(b.max.y - cr.w * 0.5f, b.min.y + cr.w * 0.5f, y);
		panel.clipRange = cr;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	// Moves the panel towards target (a share of strength/1000 of the way each millisecond), and its clip area the other way.
	void Update()
	{
		Vector3 before = transform.localPosition;
		float ms = System.MathF.Round(Mathf.Min(Time.deltaTime, 1f) * 1000f);
		Vector3 after = Vector3.Lerp(before, target, 1f - System.MathF.Pow(1f - 0.001f * strength, ms));
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Vector4 cr = panel.clipRange;
		cr.x -= after.x - before.x;
		cr.y -= after.y - before.y;
		panel.clipRange = cr;
	}
}

// Lays the active children out in one column, top down, each below the bounds of the one before.
public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child, child);
			Vector3 p = child.localPosition;
			child.localPosition = new Vector3(p.x, y - b.max.y * child.localScale.y, p.z);
			y -= b.size.y * child.localScale.y;
		}
	}
}

// Lays the active children out in one row, cellWidth apart.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>
	/// Only lays out one row; NGUI's UIGrid also takes an arrangement and a cellHeight, which this
	/// stub leaves out.
	/// </summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * i++, 0f, child.localPosition.z);
		}
	}
}

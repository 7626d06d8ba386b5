// Stand-in for NGUI's NGUITools and NGUIMath, written from its callers in src/.
using UnityEngine;

public static class NGUITools
{
	// As NGUI 2 does on Unity 4: deactivating turns off the object only; activating turns it on, and its children
	// too (the same way, down the tree) when none of them is active.
	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		foreach (Transform child in t) if (child.gameObject.activeSelf) return;
		foreach (Transform child in t) Activate(child);
	}
}

public static class NGUIMath
{
	// Bounds, in root's space, of the active widgets under child (each a relativeSize rectangle centred on its object).
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
		foreach (UIWidget w in widgets)
		{
			Vector2 half = w.relativeSize * 0.5f;
			for (int i = 0; i < 4; i++)
			{
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, 0f)));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

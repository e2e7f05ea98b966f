// Plain stand-ins for NGUI's NGUITools (the collider fitted to an object's widgets) and UICamera
// (the event settings and the touch being handled), with the widget-bounds helper the layout parts share.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Gives the object a box collider (adding one if needed) that covers its widgets.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		var box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Vector3 min, max;
		if (UIBounds.Relative(go.transform, go.transform, out min, out max))
		{
			box.center = (min + max) * 0.5f;
			box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
		}
		else
		{
			box.center = Vector3.zero;
			box.size = Vector3.zero;
		}
		return box;
	}
}

public class UICamera : MonoBehaviour
{
	/// <summary>A touch (or the mouse): how far it has moved since it went down.</summary>
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
	}

	/// <summary>Receives the events that hit no object.</summary>
	public static GameObject fallThrough;

	/// <summary>Receives a copy of every event.</summary>
	public static GameObject genericEventHandler;

	/// <summary>The touch whose event is being handled.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

/// <summary>The rectangle covered by the active widgets under an object, in another object's space.</summary>
internal static class UIBounds
{
	public static bool Relative(Transform relativeTo, Transform content, out Vector3 min, out Vector3 max)
	{
		min = max = Vector3.zero;
		bool any = false;
		foreach (var w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector2 a, b;
			w.LocalRect(out a, out b);
			for (int i = 0; i < 4; i++)
			{
				var corner = new Vector3((i & 1) == 0 ? a.x : b.x, (i & 2) == 0 ? a.y : b.y, 0f);
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		return any;
	}
}

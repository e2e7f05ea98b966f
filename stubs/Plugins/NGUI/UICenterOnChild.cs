// Plain stand-in for NGUI's UICenterOnChild: eases the scroll view above it until the chosen child
// (or, after a drag, the child nearest the middle) sits in the middle of the view.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	[System.NonSerialized] public SpringPanel.OnFinished onFinished;
	[System.NonSerialized] public OnCenterCallback onCenter;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>Centres on the active child nearest the middle of the view.</summary>
	internal void Recenter()
	{
		var panel = GetComponentInParent<UIPanel>();
		if (panel == null) return;
		Vector2 vmin, vmax;
		panel.LocalRect(out vmin, out vmax);
		Vector3 center = (Vector3)((vmin + vmax) * 0.5f);
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = panel.transform.InverseTransformPoint(t.position);
			float d = ((Vector2)(p - center)).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		var panel = GetComponentInParent<UIPanel>();
		if (panel == null) return;
		var sv = panel.GetComponent<UIScrollView>();
		Vector2 vmin, vmax;
		panel.LocalRect(out vmin, out vmax);
		Vector3 center = (Vector3)((vmin + vmax) * 0.5f);
		Vector3 offset = panel.transform.InverseTransformPoint(target.position) - center;
		if (sv != null)
		{
			if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		}
		offset.z = 0f;
		mCenteredObject = target.gameObject;
		var sp = SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, springStrength);
		sp.onFinished = onFinished;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}

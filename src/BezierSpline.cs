using UnityEngine;

/// <summary>
/// A path of cubic Bezier segments in the object's own space: points holds 3n+1 control points,
/// segment i running from points[3i] through points[3i+1] and points[3i+2] to points[3i+3].
/// t runs from 0 at the first point to 1 at the last.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points = new Vector3[] { Vector3.zero, Vector3.right, Vector3.right * 2f, Vector3.right * 3f };

	[SerializeField]
	private bool loop;

	/// <summary>
	/// A looping path ends where it starts.
	/// </summary>
	public bool Loop {
		get { return loop; }
		set {
			loop = value;
			if (value) {
				points[points.Length - 1] = points[0];
			}
		}
	}

	public Vector3 GetPoint (float t) {
		int i = Segment(ref t);
		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	/// <summary>
	/// The world-space unit direction of travel at t.
	/// </summary>
	public Vector3 GetDirection (float t) {
		int i = Segment(ref t);
		Vector3 velocity = transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
		return velocity.normalized;
	}

	/// <summary>
	/// The first control point of the segment holding t, with t made local to that segment.
	/// </summary>
	private int Segment (ref float t) {
		int iCount = (points.Length - 1) / 3;
		if (t >= 1f) {
			t = 1f;
			return (iCount - 1) * 3;
		}
		t = Mathf.Clamp01(t) * iCount;
		int i = (int)t;
		t -= i;
		return i * 3;
	}
}

public enum SplineWalkerMode {
	Once,
	Loop,
	PingPong
}

public enum SplineRotateMode {
	None,
	Single,
	Smooth,
	AB_Smooth,
	Along,
	LookAtPos,
	LookAtObj
}

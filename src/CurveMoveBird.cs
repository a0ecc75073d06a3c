/*
 * Moves its GameObject repeatedly along a fixed nine-point path set in Start, using the same
 * t-to-segment mapping as CurveMove; t wraps to 0 after passing 1 and the same path starts again.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
/// <summary>
/// 沿曲线运动
/// </summary>
public class CurveMoveBird : MonoBehaviour
{
	
	#region  成员变量
	
	//一条曲线上所有点
	[SerializeField]
	public List<Vector3> points;
	//比例
	public float step = 1;
	//移动的总时长
	public float moveTotalTime = 20;
	private float ctrlPointScale = 5;
	
	[SerializeField]
	public float t;

	#endregion
	
	#region  内部方法
	
	void Start()
	{
		Application.targetFrameRate = 30;
		// Any serialized points are replaced by these nine.
		points = new List<Vector3> ();

		points.Add (new Vector3(5.404f, -0.042f, 0.016f));
		points.Add (new Vector3(4.051f, 0.2478f, -4.8032f));
		points.Add (new Vector3(-3.9043f, 1.003827f, -5.9325f));
		points.Add (new Vector3(-3.503f, 0.7828f, -1.9438f));
		points.Add (new Vector3(-2.9971f, 0.4971f, 2.282f));
		points.Add (new Vector3(3.0479f, -0.1842f, 3.8088f));
		points.Add (new Vector3(5.3761f, -0.03623f, 0.02379f));
		points.Add (new Vector3(2.9144f, 0f, 0f));
		points.Add (new Vector3(2.9145f, 0f, -0.026f));
	}
	
	void Update()
	{
		Vector3 pos = GetPoint(t);
		gameObject.transform.position = pos;
		
		t += Time.deltaTime * step / moveTotalTime;
		// No new track is built here; the same path repeats from its first point.
		if (t > 1)
		{
			t = 0;
		}
		
		
		//朝向
		Vector3 dir = GetDirection(t);
		transform.LookAt(pos + dir);
	}

	#endregion
	
	
	#region   对外接口
	public int CurveCount
	{
		get
		{
			// With the nine points set in Start this is (9-1)/3 = 2, so t below 1 walks points 0
			// to 6, while t of 1 or more uses points 5 to 8.
			return (points.Count - 1) / 3;
		}
	}

	public Vector3 GetDirection(float t)
	{
		return GetVelocity(t).normalized;
	}
	
	public Vector3 GetPoint(float t)
	{
		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = points.Count - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * CurveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		return Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t);
	}
	
	public Vector3 GetVelocity(float t)
	{
		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = points.Count - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * CurveCount;
			i = (int)t;
			t -= i;
			i *= 3;
		}
		
		return Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t);
	}
	
	#endregion
}

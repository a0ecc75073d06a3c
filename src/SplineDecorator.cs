/*
 * Spawns copies of the items prefabs at evenly spaced parameters along a spline when Awake runs.
 * Items cycle in order frequency times, each optionally facing the spline direction, and every
 * copy is parented to this object.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour {
	public BezierSpline spline;
	public int frequency;
	public bool lookForward;
	public Transform[] items;
	private void Awake () {
		if (frequency <= 0 || items == null || items.Length == 0)
		{
			return;
		}
		// Total number of copies to place. For example, frequency 2 with 3 items gives 6.
		float stepSi = frequency * items.Length;
		// On a loop, 6 copies step by 1/6 so the last sits at 5/6 and does not overlap the start.
		// A single copy also takes this branch so the divisor below is never zero.
		if (spline.Loop || stepSi == 1)	//循环或者只有一个物体的时候
		{
			stepSi = 1f / stepSi;
		}
		else							// 非循环
		{
			// On an open spline, 6 copies step by 1/5 so the first lands at 0 and the last at 1.
			stepSi = 1f / (stepSi - 1);		//这个主要是指路径的起始点和终点
		}

		int step = 0;
		for (int i = 0; i < frequency; i++)
		{
			for (int j = 0; j < items.Length; j++)
			{
				Transform item = Instantiate(items[j]) as Transform;
				Vector3 point = spline.GetPoint(step * stepSi);
				item.transform.localPosition = point;
				if (lookForward) {
					item.transform.LookAt(point + spline.GetDirection(step * stepSi));
				}
				// Position is set before parenting, while the copy has no parent, so the spline
				// point is used as a world position and kept when the copy is reparented.
				item.transform.parent = transform;
				step++;
			}
		}
	}


}

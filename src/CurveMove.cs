/*
 * Moves its GameObject along four-point Bézier segments, one leg at a time, towards random end
 * points inside the box sized by TargetMatrix. Start seeds the random generator and builds the
 * first leg from the current position and facing. Update places the object at GetPoint(t),
 * advances t, and once t passes 1 calls CreateRandomTrack, which overwrites the four points with a
 * new leg that begins where the old one ended. GetPoint and GetVelocity share one mapping from t
 * to a segment and a local parameter.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
/// <summary>
/// 沿曲线运动
/// </summary>
public class CurveMove : MonoBehaviour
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

    System.Random ran;

    #endregion

    #region  内部方法

    void Start()
    {
        Application.targetFrameRate = 30;
        ran = new System.Random((int)(DateTime.Now.Ticks / 10000)); // 通过时间生成随机种子


        // Clearing any serialized points forces CreateRandomTrack into its first-leg branch.
        points = null;

        CreateRandomTrack();
    }

    void Update()
    {
        Vector3 pos = GetPoint(t);
        gameObject.transform.position = pos;

		// With step 1, t reaches 1 after moveTotalTime seconds; e.g. moveTotalTime 10 at 30 fps
		// adds about 1/300 per frame.
		t += Time.deltaTime * step / moveTotalTime;
        if (t > 1)
        {
            CreateRandomTrack();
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
            // The integer part of t times CurveCount picks the segment and the fraction is its
            // local parameter: with 7 points, t 0.75 becomes 1.5, so i is 1, local t is 0.5, and
            // points 3 to 6 are used.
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


    public void CreateRandomTrack()
    {
        if (points == null)
        {
            //第一次运动的无人造点

            points = new List<Vector3>();
			
			Vector3 startPoint = transform.position;
			Vector3 startControl = transform.position + transform.forward.normalized * ctrlPointScale;

			//假设靶场区域为长方体堆积渐变创建点

			float endX = (float)((ran.NextDouble() * 2 - 1) * TargetMatrix.boxWidth / 2);
			// Each coordinate is uniform within half the box size either side of the origin, e.g.
			// x in [-10.5, 10.5) for the default width 21.
			float endY = (float)((ran.NextDouble() * 2 - 1) * TargetMatrix.boxHeight / 2);
			float endZ = (float)((ran.NextDouble() * 2 - 1) * TargetMatrix.boxDepth / 2);
			Vector3 endPoint = new Vector3(endX, endY, endZ);

			Vector3 dirTemp = (startPoint - endPoint).normalized;
			Vector3 endControl = dirTemp * ctrlPointScale + endPoint;

            points.Add(startPoint);
            points.Add(startControl);
            points.Add(endControl);
            points.Add(endPoint);


			// Duration is half the straight-line distance, so at step 1 the object covers about
			// two units of chord per second.
			moveTotalTime = Vector3.Distance (startPoint, endPoint) / 2;

			Debug.Log ("moveTotalTime=" + moveTotalTime);
        }
        else
        {
            //从为1开始的点，重新连续计算
				Vector3 startPoint = points[3];
				// Mirrors the previous end control through points[3], so the new leg leaves along
				// the line the old one arrived on.
				Vector3 startControl = points[3] + points[3] - points[2];


				//假设靶场区域为长方体堆积渐变创建点
				
				float endX = (float)((ran.NextDouble() * 2 - 1) * TargetMatrix.boxWidth / 2);
				float endY = (float)((ran.NextDouble() * 2 - 1) * TargetMatrix.boxHeight / 2);
				float endZ = (float)((ran.NextDouble() * 2 - 1) * TargetMatrix.boxDepth / 2);
				Vector3 endPoint = new Vector3(endX, endY, endZ);
				
				Vector3 dirTemp = (startPoint - endPoint).normalized;
				Vector3 endControl = dirTemp * ctrlPointScale + endPoint;
				
				points[0]=startPoint;
				points[1] = startControl;
				points[2]=endControl;
				points[3]=endPoint;
			moveTotalTime = Vector3.Distance (startPoint, endPoint) / 2;

			Debug.Log ("moveTotalTime=" + moveTotalTime);

        }

    }
    #endregion
}

/*
 * Holds the static size, centre and grid spacing of the target box; CurveMove reads boxWidth,
 * boxHeight and boxDepth to bound its random end points.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TargetMatrix : MonoBehaviour
{

    #region  成员变量

	public static float boxWidth = 21;
	public static float boxHeight = 12;
	public static float boxDepth = 15;

	public static float centerX;
	public static float centerY;
	public static float centerZ;

    public static List<Vector3> matrix;
    //间距
    public static float space = 1;

    #endregion

    #region  内部方法

    void Start()
    {
		// Bounds lie half the box size either side of the centre, e.g. x from -10.5 to 10.5 with
		// width 21 and centre 0.
		float startX = centerX - boxWidth / 2;
		float endX = centerX + boxWidth / 2;

		float startY = centerY - boxHeight / 2;
		float endY = centerY + boxHeight / 2;

		float startZ = centerZ - boxDepth / 2;
		float endZ = centerZ + boxDepth / 2;

		for (float x = startX; x < endX; x += space) {

			for (float y = startY; y < endY; y += space) {
	
				for (float z = startZ; z < endZ; z += space) {
				}

			}

		}
    }

    void Update()
    {
    }

    #endregion


}

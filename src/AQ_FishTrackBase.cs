/*
 * Holds the random generator shared by fish and tracks, four direction constants, and helpers to
 * pick a direction and build a five-point layout. InitStaticData must run before anything uses
 * ran, because ran is null until then. InitData places a centre point and four points a quarter of
 * the view width or height away from it.
 */
using UnityEngine;
using System;

public class AQ_FishTrackBase
{
    private const string TAG = "AQ_FishTrackBase ";
    public int type = -1;

    public const int AT_UP = 1;
    public const int AT_DOWN = 2;
    public const int AT_RIGHT = 3;//右
    public const int AT_LEFT = 4;//左

    public const float OFF_X = 0.2f;//x轴偏移量
    public const float OFF_Y = 1f;//y轴偏移量
    public const float minX = -8;
    public const float maxX = 8;
    public const float minY = -3;
    public const float maxY = 3;

    public static System.Random ran;
    public Vector3[] centerPosArr = new Vector3[5];

    public AQ_FishTrackBase()
    {
    }
    public static void InitStaticData()
    {
        // The seed is the clock in milliseconds, cast to int.
        ran = new System.Random((int)(System.DateTime.Now.Ticks / 10000));
    }
    public void InitData(Vector3[] corners, float depth)
    {
        // Signed differences. The offsets follow whatever corner order the caller passes.
        float wh = corners[0].x - corners[1].x;
        float hh = corners[0].y - corners[2].y;

        float upY = hh / 4;
        Vector3 upV = new Vector3(0, upY, depth);
        Vector3 downV = new Vector3(0, -upY, depth);

        float rightX = wh / 4;
        Vector3 rightV = new Vector3(rightX, 0, depth);
        Vector3 leftV = new Vector3(-rightX, 0, depth);

        // Order of the slots: centre, up, down, left, right.
        centerPosArr[0] = Vector3.zero;
        centerPosArr[1] = upV;
        centerPosArr[2] = downV;
        centerPosArr[3] = leftV;
        centerPosArr[4] = rightV;
        CPrint.printError("upY =" + upY + ",rightX=" + rightX);

    }


    public static int GetRandomAreaType(int areaType)
    {
        // randomNum is 0..9. With four candidates, index = randomNum/2.5 gives 0..3. With two,
        // randomNum/5 gives 0..1. With three, randomNum/3.333 gives 0..2.
        int randomNum = (int)(ran.NextDouble() * 10);
        int index = 0;
        if (areaType == -1)
            index = (int)(randomNum / 2.5f);
        else
            if (areaType == AT_UP || areaType == AT_DOWN)
            index = (int)(randomNum / 5f);
        else
            index = (int)(randomNum / 3.333f);
        // Candidates are collected in ascending order from 1 to 4.
        int[] result = null;
        if (areaType == AT_UP || areaType == AT_DOWN)
        {
            for (int i = 1; i <= 4; i++)
            {
                if (i != AT_UP && i != AT_DOWN)
                    result = Sdk.Tools.addToIntArr(result, i);
            }
        }
        else
        {
            for (int i = 1; i <= 4; i++)
            {
                if (areaType == -1 || i != areaType)
                    result = Sdk.Tools.addToIntArr(result, i);
            }
        }
        return result[index];
    }
}

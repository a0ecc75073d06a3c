/*
 * Moves a UI object along a precomputed path of local positions, one point per frame, toward a
 * target and then calls back. UseBy_GoldFly attaches or reuses the component and lets GetFlyType
 * pick a path kind and a quadrant index (pos) from where the target lies. It then copies the
 * settings and calls Init, which sets the radius and hands off to StartFly. StartFly builds the
 * point list with DrawCirle1_HuDu: a circular arc for kind 0, an arc for kind 1 (with a four-step
 * lead-in when pos is 0 or 1), or a straight line with a lead-in for kind 2. After delay_start,
 * Update walks the list, snaps to the target and invokes the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BY_GoldFly : MonoBehaviour
{
    //状态
    private const int state_noStart = 0;
    private const int state_start = 1;
    private const int state_end = 2;
    /// <summary>
    /// state goes from noStart to start once SetStart runs after delay_start, then to end when the
    /// last point has been passed; Update moves the object only in the start state.
    /// </summary>
    private int state = 0;

    /// <summary>
    /// Assigned by DrawCirle1_HuDu from GetCircleCenterByTwoPointAndZero for arc paths, so any
    /// value set from outside is overwritten there.
    /// </summary>
    public Vector3 center;            //飞行弧度中心点
    private Vector3 point1;           //初始位置
    private Vector3 point2;           //目标位置
    /// <summary>
    /// Arc radius; Init sets it from the start–target distance (2× for type 1, 0.6× for type 0),
    /// and type 2 leaves it as it was because its path is straight.
    /// </summary>
    private float r = 200;
    /// <summary>
    /// Spacing between consecutive path points in local units, so it is the distance moved per
    /// frame; path builders divide by it to get point counts.
    /// </summary>
    private float speedRadian = 10f;
    /// <summary>
    /// Filled by DrawCirle1_HuDu and consumed front to back by Update through index.
    /// </summary>
    private List<Vector3> list = new List<Vector3>(); //帧路线
    private int dir;                  //绕圈方向 1逆时针  0顺时针
    private int index = 0;            //点数组下标
    /// <summary>
    /// Overwritten with the step count by each path build; 30 is only the starting value.
    /// </summary>
    private int totalNum = 30;        //帧数

    private float delay_start;
    private float delay_end;
    private System.Action<GameObject> end_callBack;
    /// <summary>
    /// Initialised true and not reassigned in this class, so arcs take the shorter way round the
    /// circle.
    /// </summary>
    private bool isSelectShort = true;
    private Vector3 listItem_vec = Vector3.zero;

    //为达成特殊飞行轨迹的参数
    private int specialType = 0;
    /// <summary>
    /// Type 1 lead-in step: four of these are added to the start, and the first four path points
    /// climb from the real start to the shifted one, e.g. start (0,0) becomes (40,120) with lead-in
    /// points (0,0), (10,30), (20,60), (30,90).
    /// </summary>
    private static Vector3 addOneSpeed_vec = new Vector3(10, 30, 0);
    /// <summary>
    /// Type 2 lead-in step when the start is left of or level with the target; reTwoSpeed_vec
    /// mirrors x when the start lies to the right.
    /// </summary>
    private static Vector3 addTwoSpeed_vec = new Vector3(8, 15, 0);
    private static Vector3 reTwoSpeed_vec = new Vector3(-8, 15, 0);
    /// <summary>
    /// Quadrant index set by GetFlyType: 0 and 1 for targets with negative y, 2 and 3 for positive
    /// y. It keeps its previous value when the target lies on an axis.
    /// </summary>
    private int pos = 0;
    private List<Vector3> speciallist = new List<Vector3>();//为达成特殊飞行轨迹的参数

    /// <summary>
    /// A component already on obj is reused, so a second call restarts its flight with the new
    /// settings. GetFlyType must run before Init because it sets pos and specialType, which Init
    /// and DrawCirle1_HuDu read.
    /// </summary>
    public static void UseBy_GoldFly(GameObject obj, Vector3 vec_end, float delay_start, float delay_end, float speedRadian, int dir,
        System.Action<GameObject> end_callBack)
    {
        // A null object is ignored and the callback is not invoked.
        if (obj == null)
        {
            return;
        }

        //获取BY_GoldFly控件
        BY_GoldFly tempGoldFly = obj.GetComponent<BY_GoldFly>();
        if (tempGoldFly == null)
        {
            tempGoldFly = obj.AddComponent<BY_GoldFly>();
        }
        // GetFlyType reads obj's current localPosition, so it runs before anything moves the
        // object.
        tempGoldFly.specialType = tempGoldFly.GetFlyType(obj, vec_end);//获取是否需要使用特殊轨迹

        tempGoldFly.point2 = vec_end;
        tempGoldFly.delay_start = delay_start;
        tempGoldFly.delay_end = delay_end;
        tempGoldFly.speedRadian = speedRadian;
        tempGoldFly.dir = dir;
        tempGoldFly.end_callBack = end_callBack;

        tempGoldFly.Init();
    }

    //初始化
    void Awake()
    {
        state = state_noStart;
    }

    void OnEnable()
    {
        state = state_noStart;
    }

    //初始化
    void Init()
    {
        // Paths are built in the XY plane; z is zeroed on both ends so distances and angles ignore
        // depth.
        point1 = this.transform.localPosition;
        point1.z = 0;
        point2.z = 0;
        speciallist.Clear();

        float dis = Vector3.Distance(point1, point2);
        if (specialType == 1)
        {
            // The distance is taken before DrawCirle1_HuDu shifts the start for type 1. A radius
            // of twice the chord gives a shallow arc, while 0.6× spans about 113° of the circle
            // (2·asin(0.5/0.6)).
            r = dis * 2f;
        }
        else if (specialType == 2)
        {

        }
        else
        {
            r = dis * 0.6f;
        }
        StartFly();
    }

    //开始飞行
    private void StartFly()
    {
        // Resetting state, index and list before building lets a call on an object already in
        // flight start over on the new path.
        state = state_noStart;
        index = 0;
        list.Clear();

        DrawCirle1_HuDu();
        // Unity's Invoke looks SetStart up by this name and runs it after delay_start seconds;
        // until then the object stays at its start.
        Invoke("SetStart", delay_start);
    }

    //开始为开始状态---主要用于移动延时
    void SetStart()
    {
        state = state_start;
    }

    void Update()
    {
        // One path point is consumed per frame, so flight time in frames equals the point count,
        // e.g. a 40-point path takes 40 frames.
        if (state != state_start || list.Count <= 0)
        {
            return;
        }

        if (index >= list.Count)
        {
            // Past the last point the object is snapped to point2, so a path that stops short of
            // the target still ends exactly on it. state_end keeps Update idle until the next
            // start.
            state = state_end;
            list.Clear();
            speciallist.Clear();
            this.transform.localPosition = point2;
            end_callBack(this.gameObject);
            return;
        }

        this.gameObject.transform.localPosition = list[index];
        ++index;
    }

    #region 画圆轨迹线路
    /// <summary>
    /// 画圆  ---度数
    /// </summary>
    private void DrawCirle1_HuDu()
    {
        #region 特殊轨迹
        //需要特殊的线路
        if (specialType == 1)
        {
            // Type 1 shift for pos 0 and 1: the start moves by 4×(10,30) = (40,120) before the arc
            // is computed, so the arc begins at the shifted point.
            switch (pos)
            {
                //左上 右上
                case 0:
                case 1:
                    for (int i = 0; i < 4; i++)
                    {
                        point1 = point1 + addOneSpeed_vec;
                    }
                    break;
            }
        }
        else if (specialType == 2)
        {
            Vector3 addOneSpeed_vec_2 = addTwoSpeed_vec;
            if (point1.x > point2.x)
            {
                addOneSpeed_vec_2 = reTwoSpeed_vec;
            }
            for (int i = 0; i < 4; i++)
            {
                point1 = point1 + addOneSpeed_vec_2;
            }

            float dis = Vector3.Distance(point1, point2);
            // Straight path example: a 350-unit gap at speed 35 gives 10 points, point1 +
            // dis_vec·i for i = 0..9, ending one step short of point2, which Update snaps to at
            // the end.
            totalNum = (int)(dis / speedRadian);

            if (totalNum <= 0)
            {
                totalNum = 0;
            }

            Vector3 dis_vec = (point2 - point1) / totalNum;

            for (int i = 0; i < totalNum; i++)
            {
                list.Add(point1 + dis_vec * i);
            }

            // Four lead-in points go in front so the walk starts from the unshifted start and
            // climbs in four steps.
            for (int i = 1; i < 5; i++)
            {
                list.Insert(0, point1 - addOneSpeed_vec_2 * i);
            }

            // Type 2 returns here, skipping the circle centre and the reversal pass below.
            return;
        }
        #endregion

        #region 算圆心

        //算圆心
        switch (pos)
        {
            //左上 右上
            case 0:
            case 1:
                // Pos 2 and 3 pass the two points in swapped order, and
                // GetCircleCenterByTwoPointAndZero also tests dir the opposite way for them.
                center = GetCircleCenterByTwoPointAndZero(point1, point2, r);
                break;
            //左下 右下
            case 2:
            case 3:
                center = GetCircleCenterByTwoPointAndZero(point2, point1, r);
                break;
        }

        #endregion

        //起点  终点记录度数
        float point1HuDu = GetPointHuDu(point1, center);
        // Both angles lie in [0, 2π) from GetPointHuDu, so cutHuDu is the counter-clockwise sweep
        // from the smaller angle to the larger.
        float point2HuDu = GetPointHuDu(point2, center);
        float cutHuDu = Mathf.Abs(point2HuDu - point1HuDu);   //终点/起点差度数

        // A sweep over π means the other way round is shorter. For example, angles 0.5 and 5.5
        // give a sweep of 5.0, so the points start at 5.5 and run about 1.28 radians on past 2π,
        // wrapping to 0.5. The constant 6.28318548 is 2π.
        if (isSelectShort && cutHuDu > Mathf.PI)
        {
            float arcLength = (6.28318548f - cutHuDu) * r;

            // Point count is arc length over speedRadian. For example, r = 240 and a gap of 1
            // radian gives 240 / 35, which is 6 steps and 7 points. A count of 0 is raised to 2 so
            // that stepHuDu is never a division by zero.
            totalNum = (int)(arcLength / speedRadian);

            if (totalNum <= 0)
            {
                totalNum = 2;
            }

            //创建点
            float addTempHuDu = point1HuDu > point2HuDu ? point1HuDu : point2HuDu;
            float stepHuDu = (6.28318548f - cutHuDu) / totalNum;

            // totalNum + 1 points are made so both ends of the arc are included.
            for (int index = 0; index < totalNum + 1; ++index)
            {
                float currHuDu = addTempHuDu + stepHuDu * index;
                if (currHuDu >= 6.28318548f)
                {
                    currHuDu -= 6.28318548f;
                }
                float currX = r * Mathf.Cos(currHuDu);
                float currY = r * Mathf.Sin(currHuDu);
                this.listItem_vec.x = (center.x + currX);
                this.listItem_vec.y = (center.y + currY);
                this.list.Add(this.listItem_vec);
            }
        }
        else
        {
            float arcLength = cutHuDu * r;

            totalNum = (int)(arcLength / speedRadian);

            if (totalNum <= 0)
            {
                totalNum = 2;
            }

            //创建点
            float stepHuDu = cutHuDu / totalNum;
            // Points run upward from the smaller angle, which may be the target's end rather than
            // the start; the reversal below restores the order.
            float tempCenter = point1HuDu > point2HuDu ? point2HuDu : point1HuDu;

            for (int index = 0; index < totalNum + 1; ++index)
            {
                float currHuDu = tempCenter + stepHuDu * index;
                float currX = r * Mathf.Cos(currHuDu);
                float currY = r * Mathf.Sin(currHuDu);
                this.listItem_vec.x = (center.x + currX);
                this.listItem_vec.y = (center.y + currY);
                this.list.Add(this.listItem_vec);
            }
        }

        //反转
        if (list.Count <= 0)
        {
            return;
        }

        //飞行轨迹最后一个点离起点很远
        float tempDisL = Vector3.Distance(list[0], point1);
        float tempDisR = Vector3.Distance(list[list.Count - 1], point1);

        if (tempDisL > tempDisR)
        {
            List<Vector3> tempList = new List<Vector3>();

            for (int i = list.Count - 1; i >= 0; i--)
            {
                tempList.Add(list[i]);
            }

            list = tempList;
        }

        // The type 1 lead-in is inserted after the reversal so it stays at the front, directly
        // before the arc's first point.
        if (specialType == 1)
        {
            switch (pos)
            {
                //左上 右上
                case 0:
                case 1:
                    for (int i = 1; i < 5; i++)
                    {
                        list.Insert(0, point1 - addOneSpeed_vec * i);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 以中心点为原点，获取目标点的弧度
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private float GetPointHuDu(Vector3 point, Vector3 vec_cn)
    {
        Vector3 tempPoint = point - vec_cn;
        // Atan of |y/x| gives the reference angle in [0, π/2], and the signs of x and y map it
        // into [0, 2π). For example, offset (-1, 1) gives π/4 in the second quadrant, so 3π/4. On
        // an axis the first matching branch wins: (5, 0) gives 0 and (-5, 0) gives π.
        float huDu = Mathf.Atan(Mathf.Abs(tempPoint.y / tempPoint.x));

        if (tempPoint.x >= 0 && tempPoint.y >= 0)
        {

        }
        else if (tempPoint.x <= 0 && tempPoint.y >= 0)
        {
            huDu = Mathf.PI - huDu;
        }
        else if (tempPoint.x <= 0 && tempPoint.y <= 0)
        {
            huDu = Mathf.PI + huDu;
        }
        else if (tempPoint.x >= 0 && tempPoint.y <= 0)
        {
            huDu = 6.28318548f - huDu;
        }
        return huDu;
    }

    /// <summary>
    /// Returns a centre at distance cr from both points. It lies on the chord's perpendicular
    /// bisector, sqrt(cr² − d²) from the midpoint, where d is half the chord. For example, points
    /// 200 apart with cr 120 give d 100 and an offset of about 66.3. If cr is below d, the centre
    /// falls back to the midpoint.
    /// </summary>
    private Vector3 GetCircleCenterByTwoPointAndZero(Vector3 p1, Vector3 p2, float cr)
    {
        Vector3 vec_cn = Vector3.zero;

        //求中点
        Vector3 vec_mid = (p1 + p2) * 0.5f;
        Vector3 vec_one = p1 - vec_mid;
        Vector3 vec_two = p2 - vec_mid;

        //求距离
        float dis = Vector3.Distance(vec_one, vec_cn);
        // With angle atan(|x|/|y|) of the half-chord, cos is |y|/d and sin is |x|/d, so the offset
        // has the magnitudes of a vector perpendicular to the chord; the branches below only
        // choose signs.
        float cr_cn = Mathf.Abs(vec_one.x) / Mathf.Abs(vec_one.y);
        float temp_huDu = Mathf.Atan(cr_cn);

        //圆心距离
        float cn_dis = cr >= dis ? Mathf.Sqrt(cr * cr - dis * dis) : 0f;

        //计算
        float con_dis_x = cn_dis * Mathf.Cos(temp_huDu);
        float con_dis_y = cn_dis * Mathf.Sin(temp_huDu);

        switch (pos)
        {
            //左上 右上
            case 0:
            case 1:
                // When p1 is left of p2 and not below it, the unsigned offset is already
                // perpendicular to the chord. dir then flips it to the other side, with pos 2 and
                // 3 flipping on the opposite dir value.
                if (vec_one.x <= vec_two.x && vec_one.y >= vec_two.y)
                {
                    //顺时针
                    if (dir == 1)
                    {
                        con_dis_x = -con_dis_x;
                        con_dis_y = -con_dis_y;
                    }
                }
                else
                {
                    // For p1 to the right of and above p2, the x sign is flipped to keep the
                    // offset perpendicular to the chord.
                    if (vec_one.y > vec_two.y)
                    {
                        con_dis_x = -con_dis_x;
                    }
                    if (dir == 1)
                    {
                        con_dis_x = -con_dis_x;
                        con_dis_y = -con_dis_y;
                    }
                }
                break;
            //左下 右下
            case 2:
            case 3:
                if (vec_one.x <= vec_two.x && vec_one.y >= vec_two.y)
                {
                    //顺时针
                    if (dir == 0)
                    {
                        con_dis_x = -con_dis_x;
                        con_dis_y = -con_dis_y;
                    }
                }
                else
                {
                    if (vec_one.y > vec_two.y)
                    {
                        con_dis_x = -con_dis_x;
                    }
                    if (dir == 0)
                    {
                        con_dis_x = -con_dis_x;
                        con_dis_y = -con_dis_y;
                    }
                }
                break;
        }

        vec_cn.x = con_dis_x;
        vec_cn.y = con_dis_y;

        return vec_cn + vec_mid;
    }
    #endregion

    //是否需要使用特殊轨迹
    private int GetFlyType(GameObject obj, Vector3 vec_end)
    {
        // Classifies the flight by the target's quadrant, which sets pos, and by the start x
        // against a 100-unit band around the target x. Inside the band gives 2, beyond it on the
        // outer side gives 1, and otherwise 0. For a target at (-300, -200), a start x of -450
        // gives 1 with pos 0, and -350 gives 2. A target on an axis returns 0.
        int tempType = 0;

        //左上角的飞瀑---左上
        if (vec_end.x < 0 && vec_end.y < 0)
        {
            //prop  在左上角区域飞 左上
            if (obj.transform.localPosition.x <= vec_end.x - 100)
            {
                tempType = 1;
            }
            else if (obj.transform.localPosition.x > vec_end.x - 100
                && obj.transform.localPosition.x < vec_end.x + 100)
            {
                tempType = 2;
            }
            else
            {
                tempType = 0;
            }
            pos = 0;
        }
        //右上角的飞瀑---右上
        else if (vec_end.x > 0 && vec_end.y < 0)
        {
            //prop  在右上角区域飞 右上
            if (obj.transform.localPosition.x >= vec_end.x + 100)
            {
                tempType = 1;
            }
            else if (obj.transform.localPosition.x < vec_end.x + 100
                && obj.transform.localPosition.x > vec_end.x - 100)
            {
                tempType = 2;
            }
            else
            {
                tempType = 0;
            }
            pos = 1;
        }
        //左下角的飞瀑---左下
        else if (vec_end.x < 0 && vec_end.y > 0)
        {
            //prop  在左下角区域飞 左下
            if (obj.transform.localPosition.x <= vec_end.x - 100)
            {
                tempType = 1;
            }
            else if (obj.transform.localPosition.x > vec_end.x - 100
                && obj.transform.localPosition.x < vec_end.x + 100)
            {
                tempType = 2;
            }
            else
            {
                tempType = 0;
            }
            pos = 2;
        }
        //右下角的飞瀑---右下
        else if (vec_end.x > 0 && vec_end.y > 0)
        {
            //prop  在右下角区域飞 右下
            if (obj.transform.localPosition.x >= vec_end.x + 100)
            {
                tempType = 1;
            }
            else if (obj.transform.localPosition.x > vec_end.x - 100
                && obj.transform.localPosition.x < vec_end.x + 100)
            {
                tempType = 2;
            }
            else
            {
                tempType = 0;
            }
            pos = 3;
        }

        return tempType;
    }
}

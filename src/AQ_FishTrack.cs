/*
 * Moves one fish each frame, either wandering between random points in the camera view or chasing
 * food. Each new target starts a turning phase (isRotation), in which the fish slerps toward the
 * target while creeping forward. The phase ends when its yaw is within 5 degrees or when it has
 * turned a full 360 degrees. After that, wander movement lerps from startPos to the target as
 * mFactor goes from 0 to 1 at mAmountPerDelta per second. On arrival, Update picks a fresh random
 * point through GetRandomWorldPos and SetAimPosAndSpeedVec, which resets the phase. Speed comes
 * from fishCof and is multiplied by addSpeedRate while the addTime boost is running.
 */
using UnityEngine;

public class AQ_FishTrack : AQ_FishTrackBase
{
    private const string TAG = "AQ_FishTrack ";
    public AQ_Fish fish;
    public Vector3 startPos;
    public Vector3 endPoint;
    private bool isRotation;
    public bool isTurnRight;
    public AQ_Tank.FishFood fishFood;
    public float addTime;
    private float mFactor = 0;
    private float mAmountPerDelta = 0;
    private Vector3 center_pos;
    private float _radius_length;
    private float totalRotation;
    private float temp_angle;
    public void Update()
    {
        // Boost countdown. When it crosses zero, AddSpeed(-1) passes its guard, sets addTime to -1
        // and recomputes the step from base speed.
        if (addTime > 0)
        {
            addTime -= Time.deltaTime;
            if (addTime <= 0)
                AddSpeed(-1);
        }

        // Without a body transform, movement is skipped, but the boost timer still runs.
        if (fish.go_FishBody_tm == null)
            return;
        bool isArrive = false;
        // Food is sought only in state 1 with no request pending. Every other case just wanders.
        if (fish.state == 1 && !fish.isReqSending)
        {
            findNearFood();
            if (fishFood == null)
            {
                isArrive = UpdateSlerpTargetPosMove(endPoint);
            }
            else
            {
                if (fishFood.isAlive && fishFood.trans != null)
                {
                    isArrive = UpdateSlerpToFishFood(fishFood);
                    if (isArrive)
                    {
                        // Clearing fishFood after eating lets findNearFood look for another target
                        // on the next frame.
                        AQ_Tank.self.FishEatFood(fish, fishFood);

                        fishFood = null;
                    }
                }
                else//该食物在点的过程中，消失，比如和别人感觉抢道道
                {
                    // The target food is gone, so the fish counts as arrived and gets a new random
                    // target.
                    fishFood = null;
                    isArrive = true;
                }
            }
        }
        else
        {
            isArrive = UpdateSlerpTargetPosMove(endPoint);
        }

        if (isArrive)
        {
            startPos = fish.go_FishBody_tm.position;
            isArrive = true;

            // The current z seeds the depth of the next random point.
            SetAimPosAndSpeedVec(GetRandomWorldPos(startPos.z));
        }
    }

    public void findNearFood()
    {
        if (fishFood == null)
        {
            // Queried only when no food is held, so the fish keeps its current target until that
            // target is eaten or lost.
            fishFood = AQ_Tank.self.GetNearFishFood(fish);
            if (fishFood != null)
                SetAimPosAndSpeedVec(fishFood.trans.position);
        }
    }

    public bool UpdateSlerpTargetPosMove(Vector3 targetPos)
    {
        Transform fishBody = fish.go_FishBody_tm;

        // Wander movement: the return value is true when the lerp reaches the target or the
        // turning phase gives up after 360 degrees.
        Quaternion endQ = Quaternion.LookRotation(targetPos - fishBody.position);
        if (isRotation)//转向
        {
            float startY = fishBody.localEulerAngles.y;
            // Absolute difference of yaw angles in degrees. Anything over 5 still counts as
            // turning.
            float radianY = Mathf.Abs(endQ.eulerAngles.y - fishBody.localEulerAngles.y);
            if (radianY > 5)
            {
                fishBody.rotation = Quaternion.Slerp(fishBody.rotation, endQ, getSpeed() * Time.deltaTime);

                //约束z只让他朝前滑
                fishBody.localEulerAngles = new Vector3(fishBody.localEulerAngles.x, fishBody.localEulerAngles.y, 0);

                // Per-frame yaw change, wrapped. For example, 350 to 10 gives 340, which becomes
                // 20.
                float curY = Mathf.Abs(fishBody.localEulerAngles.y - startY);
                if (curY > 180)
                    curY = Mathf.Abs(curY - 360);
                totalRotation += curY;
                float distance = Vector3.Distance(fishBody.position, targetPos);

                // After a full accumulated circle, the target is treated as reached, which makes
                // Update pick a new one.
                if (totalRotation >= 360)
                {
                    return true;
                }
                else
                {
                    fishBody.position += fishBody.forward * 1 * Time.deltaTime;//以前的鱼方向，z，朝前
                    return false;
                }
            }
            else
            {
                startPos = fishBody.position;

                float distance = Vector3.Distance(startPos, targetPos);
                // Fraction of the path per second, equal to speed over distance. A distance of 10
                // at speed 2 gives 0.2, so the trip takes 5 s. A distance of 0 gives infinity,
                // which the clamp turns into immediate arrival.
                mAmountPerDelta = 1 / (distance / getSpeed());//计算出每帧移动的量

                mFactor = 0;
                totalRotation = 0;
                isRotation = false;
                AQ_GameMain.self.fishAnimManage.ChangeSpeed(fish, getSpeed());
            }
        }

        // Scaled by deltaTime, so mFactor advances in seconds and stays within 0..1.
        mFactor += mAmountPerDelta * Time.deltaTime;
        mFactor = Mathf.Clamp01(mFactor);
        // Straight-line interpolation. With mFactor 0.25, start (0,0,20) and target (8,0,20), the
        // point is (2,0,20).
        Vector3 nextTarget = startPos * (1 - mFactor) + targetPos * (mFactor);

        if (mFactor >= 1)
        {
            fishBody.LookAt(nextTarget);
        }
        else
        {
            fishBody.rotation = Quaternion.Slerp(fishBody.rotation, endQ, getSpeed() * Time.deltaTime);
        }
        //约束z只让他朝前滑
        fishBody.localEulerAngles = new Vector3(fishBody.localEulerAngles.x, fishBody.localEulerAngles.y, 0);
        // Set in world space, overriding the forward creep applied during turning.
        fishBody.position = nextTarget;
        if (mFactor >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Food chase: returns true only within 0.2 units of the food. Otherwise it steers toward
    /// food.getNextPosition and moves at the boosted rate whether or not addTime is active.
    /// </summary>
    public bool UpdateSlerpToFishFood(AQ_Tank.FishFood fishFood)
    {
        Vector3 targetPos = fishFood.trans.position;
        Transform fishBody = fish.go_FishBody_tm;

        float distance = Vector3.Distance(fishBody.position, targetPos);
        if (distance < 0.2)
            return true;
        targetPos = fishFood.getNextPosition();


        Quaternion endQ = Quaternion.LookRotation(targetPos - fishBody.position);
        if (isRotation)//转向
        {
            float startY = fishBody.localEulerAngles.y;
            float radianY = Mathf.Abs(endQ.eulerAngles.y - fishBody.localEulerAngles.y);
            if (radianY > 5)
            {
                // Unity clamps the slerp t to 0..1, so a t of 5 turns the fish fully to endQ.
                fishBody.rotation = Quaternion.Slerp(fishBody.rotation, endQ, 5);

                //约束z只让他朝前滑
                fishBody.localEulerAngles = new Vector3(fishBody.localEulerAngles.x, fishBody.localEulerAngles.y, 0);

                fishBody.position += fishBody.forward * 1 * Time.deltaTime;//以前的鱼方向，z，朝前
                return false;
            }
            else
            {
                isRotation = false;

                AQ_GameMain.self.fishAnimManage.ChangeSpeed(fish, fish.fishCof.addSpeedRate * fish.fishCof.speed);
            }
        }
        fishBody.rotation = Quaternion.Slerp(fishBody.rotation, endQ, 5);

        //约束z只让他朝前滑
        fishBody.localEulerAngles = new Vector3(fishBody.localEulerAngles.x, fishBody.localEulerAngles.y, 0);

        fishBody.position += fishBody.forward * (fish.fishCof.addSpeedRate * fish.fishCof.speed) * Time.deltaTime;
        return false;
    }

    public float getSpeed()
    {
        // A base speed of 2 with addSpeedRate 1.5 gives 3 while the boost lasts.
        if (addTime > 0)
            return fish.fishCof.addSpeedRate * fish.fishCof.speed;
        return fish.fishCof.speed;
    }

    public void AddSpeed(float time)
    {
        // A running boost cannot be extended or restarted until it expires.
        if (addTime > 0)
            return;

        addTime = time;
        float distance = Vector3.Distance(startPos, endPoint);
        // Only the step rate changes. mFactor is kept, so the fish continues from its current
        // fraction.
        mAmountPerDelta = 1 / (distance / getSpeed());//计算出每帧移动的量
        AQ_GameMain.self.fishAnimManage.ChangeSpeed(fish, getSpeed());
    }

    public void SetAimPosAndSpeedVec(Vector3 targetPos)
    {
        endPoint = targetPos;
        startPos = fish.go_FishBody_tm.localPosition;
        // The sign of the cross product's y tells which side the target lies on. Straight ahead or
        // behind counts as right.
        float radianY = Vector3.Cross(fish.go_FishBody_tm.forward.normalized, (targetPos - fish.go_FishBody_tm.position).normalized).y;
        if (radianY >= 0) isTurnRight = true;
        else isTurnRight = false;

        totalRotation = 0;
        isRotation = true;
        mFactor = 0;

        float distance = Vector3.Distance(startPos, targetPos);
        mAmountPerDelta = 1 / (distance / getSpeed());//计算出每帧移动的量
        // Animation runs at speed 1 while turning. The real speed is applied when the turn
        // finishes.
        AQ_GameMain.self.fishAnimManage.ChangeSpeed(fish, 1);
    }

    public Vector3 GetRandomWorldPos(float posZ)
    {
        float localZ = fish.fishCof.depthRange[0];

        // Uniform depth across the whole range.
        if (posZ == 0)//for 初始化
        {
            localZ = (float)(fish.fishCof.depthRange[0] + AQ_FishTrackBase.ran.NextDouble() * (fish.fishCof.depthRange[1] - fish.fishCof.depthRange[0]));
        }
        else
        {
            // Near either edge of the depth range, depth moves up to 3 units back inward.
            // Otherwise it drifts by up to ±3. The result is not clamped.
            if (fish.go_FishBody_tm.localPosition.z > fish.fishCof.depthRange[1] - 3)
            {
                localZ = posZ - (float)(AQ_FishTrackBase.ran.NextDouble() * 3);
            }
            else if (fish.go_FishBody_tm.localPosition.z < fish.fishCof.depthRange[0] + 3)
            {
                localZ = posZ + (float)(AQ_FishTrackBase.ran.NextDouble() * 3);
            }
            else
            {
                localZ = posZ + (float)(AQ_FishTrackBase.ran.NextDouble() * 6 - 3);
            }


        }


        Vector3[] corners = GetCorners(localZ);

        float wh = Mathf.Abs(corners[0].x - corners[1].x);
        float hh = Mathf.Abs(corners[0].y - corners[2].y);
        // Middle 80% of the view width. With wh 20 and corners[0].x -10, x falls in [-8, 8].
        float localX = corners[0].x + (float)AQ_FishTrackBase.ran.NextDouble() * (wh * 0.8f) + wh * 0.1f;
        // Height offset grows with depth, from hh/10 at the shallowest to hh/2+hh/10 at the
        // deepest.
        float localY = ((localZ - fish.fishCof.depthRange[0]) / (fish.fishCof.depthRange[1] - fish.fishCof.depthRange[0])) * (hh / 2f) + hh / 10f;
        // With hh 10 at mid-depth, localY is 3.5, so y lands in [corners[2].y+3.5,
        // corners[2].y+7.5].
        float worldY = corners[2].y + (float)AQ_FishTrackBase.ran.NextDouble() * (hh - localY - hh / 4) + localY;
        return new Vector3(localX, worldY, localZ);
    }

    /// <summary>
    /// Frustum corners of the fish camera at the given distance. AQ_Funiture uses this too.
    /// </summary>
    public static Vector3[] GetCorners(float distance)
    {
        return GameTools.GetCorners(AQ_GameMain.self.CameraFish, distance);
    }
}

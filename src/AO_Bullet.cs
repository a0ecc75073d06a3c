using System.Collections.Generic;
using Happy_BuYu.Game;
using UnityEngine;

/// <summary>
/// 推进机的子弹: flies in screen space from its cannon along its angle (AO_Gun), or after a locked
/// fish; its collision box is BOX pixels round it. A hit opens the net where it was.
/// </summary>
public class AO_Bullet
{
    private const int BOX = 20;
    private const float SPEED = 1200f;

    public GameObject go;
    public AO_Fish lockFish;
    public bool isViolent;
    private Vector3 screenPos;
    private Vector3 dir;
    private readonly List<CollisionPoint> points = new List<CollisionPoint>();

    public AO_Bullet(GameObject go)
    {
        this.go = go;
        for (int i = 0; i < 4; i++)
            points.Add(new CollisionPoint());
    }

    public void Fire(int angle, AO_Fish lockFish, GameObject gun, bool isViolent)
    {
        this.lockFish = lockFish;
        this.isViolent = isViolent;
        Camera cam = AO_GameMain.self.CameraGunBullet;
        screenPos = cam.WorldToScreenPoint(gun.transform.localPosition);
        float rad = angle * Mathf.Deg2Rad;
        dir = new Vector3(Mathf.Sin(rad), Mathf.Cos(rad), 0f);
        go.SetActive(true);
        Place();
    }

    /// <summary>One frame of flight; off the screen it is gone.</summary>
    public void Move(float deltaTime)
    {
        if (lockFish != null && !lockFish.isDead)
        {
            Vector3 target = AO_GameMain.self.CameraFish.WorldToScreenPoint(lockFish.go_FishBody.transform.position);
            target.z = 0;
            Vector3 to = target - new Vector3(screenPos.x, screenPos.y, 0);
            if (to.magnitude > 1f)
                dir = to.normalized;
        }
        screenPos += dir * SPEED * deltaTime;
        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            go.SetActive(false);
            return;
        }
        Place();
    }

    private void Place()
    {
        Camera cam = AO_GameMain.self.CameraGunBullet;
        Vector3 depth = cam.WorldToScreenPoint(AO_GameMain.self.bulletContain.transform.position);
        go.transform.position = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, depth.z));
    }

    /// <summary>The collision box round where the bullet is on screen.</summary>
    public void WorldToScreenPoint()
    {
        int x = (int)screenPos.x, y = (int)screenPos.y;
        points[0].x = x - BOX; points[0].y = y - BOX;
        points[1].x = x + BOX; points[1].y = y - BOX;
        points[2].x = x + BOX; points[2].y = y + BOX;
        points[3].x = x - BOX; points[3].y = y + BOX;
    }

    public List<CollisionPoint> GetCollisions()
    {
        return points;
    }

    /// <summary>The bullet stops and its net opens.</summary>
    public void HitFish()
    {
        go.SetActive(false);
        if (AO_GameMain.self.fishNet != null)
            ResourceManager.PlayEffectGameObject(AO_GameMain.self.fishNet, AO_GameMain.self.bulletContain.transform, go.transform.localPosition, 0.5f);
    }

    /// <summary>A locked bullet only meets its fish; once that fish is dead it flies on freely.</summary>
    public void CheckLockFish_BulletHitFish()
    {
        if (!go.activeSelf)
            return;
        if (lockFish == null || lockFish.isDead)
        {
            lockFish = null;
            return;
        }
        if (BY_FishCollision.OccurCollision(GetCollisions(), lockFish.GetCollisions()))
        {
            lockFish.Deal(this);
            HitFish();
        }
    }
}

/// <summary>子弹管理: the level's bullets (bulletStoreList; a spent one is used again), moved each frame.</summary>
public class BulletManager : MonoBehaviour
{
    public static BulletManager self;

    public List<AO_Bullet> bulletStoreList = new List<AO_Bullet>();

    public static BulletManager Self()
    {
        if (self == null)
            self = AO_GameMain.self.bulletContain.AddComponent<BulletManager>();
        return self;
    }

    public void CreateBullet(int angle, AO_Fish lockFish, GameObject gun, bool isViolent)
    {
        AO_Bullet bullet = bulletStoreList.Find(b => !b.go.activeSelf);
        if (bullet == null)
        {
            GameObject go = Sdk.Tools.Instantiate(AO_GameMain.self.shot_clone, AO_GameMain.self.bulletContain.transform);
            bullet = new AO_Bullet(go);
            bulletStoreList.Add(bullet);
        }
        bullet.Fire(angle, lockFish, gun, isViolent);
    }

    /// <summary>Whether a bullet is still flying.</summary>
    public bool HasFlyingBullet()
    {
        return bulletStoreList.Exists(b => b.go.activeSelf);
    }

    void Update()
    {
        if (AO_GameMain.self == null || AO_GameMain.self.IsPause())
            return;
        for (int i = 0; i < bulletStoreList.Count; i++)
        {
            if (bulletStoreList[i].go.activeSelf)
                bulletStoreList[i].Move(Time.deltaTime);
        }
    }
}

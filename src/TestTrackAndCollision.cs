/*
 * Test harness that plays one fish track frame by frame and checks whether the fish and a bullet
 * overlap in screen space. Start gathers collision marker children from both objects and loads the
 * track asset. It resets the track for trackId and then steps curFrame every 0.1 s after a 2 s
 * delay. Each Update places the fish from the track point at curFrame, wraps past the last frame,
 * and runs the collision check.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Happy_BuYu.Game;

public class TestTrackAndCollision : MonoBehaviour {
	public int trackId = 6058;
	public bool isBossFish;
	public GameObject go_FishBody;
	public BY_FishTrack fishTrack = new BY_FishTrack ();

	public float curFrame;
	public int maxFrame;
	public float fishDepth = -98f;
	public float angleX_Fish;
	public float angleY_Fish;
	public float angleZ_Fish;

	public float x_Pos;
	public float y_Pos;
	public float z_Pos;

	private List<CollisionPoint> collisionPointArr_Fish;
	private List<Transform> collsionTmArr_Fish;

	public Camera camera_Bullet;
	public GameObject go_Bullet;
	private List<CollisionPoint> collisionPointArr_Bullet;
	private List<Transform> collsionTmArr_Bullet;

	void Start () {
		collsionTmArr_Fish = new List<Transform> ();
		Transform collsionTm = null;
		// Collects children named Collsion0 to Collsion9 in order, stopping at the first missing
		// index. Each object can have at most ten markers.
		for (int i = 0; i < 10; i++) 
		{
			collsionTm = go_FishBody.transform.FindChild ("Collsion"+i);
			if (collsionTm == null) 
			{
				break;
			}
			collsionTmArr_Fish.Add (collsionTm);
		}
		collsionTmArr_Bullet = new List<Transform> ();
		collsionTm = null;
		for (int i = 0; i < 10; i++) 
		{
			collsionTm = go_Bullet.transform.FindChild ("Collsion"+i);
			if (collsionTm == null) 
			{
				break;
			}
			collsionTmArr_Bullet.Add (collsionTm);
		}

		// Sets the shared resource directory before building the load path from it.
		PokerCommon.Util.AssetUtil.resRelativeDir = "BY/";
		UnityEngine.Object obj_Asset = Resources.Load (PokerCommon.Util.AssetUtil.resRelativeDir + "Game/speUse/track");
		Debug.LogWarning ("mainAsset=" + obj_Asset);

		BY_FishTrackData fishTrackData = obj_Asset as BY_FishTrackData;
		// Track data must be registered before Reset can look up trackId.
		FishTrackUtil.SetFishTrackData (ref fishTrackData);

		fishTrack.Reset (trackId, isBossFish);

		maxFrame = fishTrack.GetTrackPointSize ();

		// FrameAdd adds one frame each call, so the track advances ten points per second.
		InvokeRepeating ("FrameAdd", 2f, 0.1f);
	}

	private void FrameAdd()
	{
		curFrame ++;
	}

	void Update () {
		NormalUpdate ();
	}

	private void NormalUpdate()
	{
		float x_Pos_Cur = 0f;
		float y_Pos_Cur = 0f;
		float z_Pos_Cur= 0f;
		float x_Pos_Next = 0f;
		float y_Pos_Next = 0f;
		float z_Pos_Next = 0f;
		int isChangeScene = 0;

		// The angle fields are written directly. When a next point exists, the second call
		// overwrites them, so the angles shown come from the next point.
		bool isGetTrack_Cur = fishTrack.GetIndexTrackPoint ((int)curFrame, 
			ref x_Pos_Cur, 
			ref y_Pos_Cur,
			ref z_Pos_Cur, 
			ref angleX_Fish, ref angleY_Fish, ref angleZ_Fish, ref isChangeScene);

		// On the last point there is no next one, so the current position is reused.
		if (curFrame+1 < maxFrame) 
		{
			bool isGetTrack_Next = fishTrack.GetIndexTrackPoint ((int)(curFrame+1), 
				ref x_Pos_Next, 
				ref y_Pos_Next,
				ref z_Pos_Next, 
				ref angleX_Fish, ref angleY_Fish, ref angleZ_Fish, ref isChangeScene);
		} else 
		{
			x_Pos_Next = x_Pos_Cur;
			y_Pos_Next = y_Pos_Cur;
			z_Pos_Next = z_Pos_Cur;
		}

		// The fractional part of curFrame. For example, 12.25 gives a position a quarter of the
		// way from point 12 to point 13.
		float progress = curFrame - (int)curFrame;

		x_Pos = x_Pos_Cur + ((x_Pos_Next - x_Pos_Cur) * progress);
		y_Pos = y_Pos_Cur + ((y_Pos_Next - y_Pos_Cur) * progress);
		z_Pos = z_Pos_Cur + ((z_Pos_Next - z_Pos_Cur) * progress);

		// The track's y coordinate becomes world z, and the fixed fishDepth goes on y.
		go_FishBody.transform.localPosition = new Vector3 (x_Pos, fishDepth, y_Pos);
		go_FishBody.transform.rotation = Quaternion.Euler (new Vector3 (angleX_Fish, angleY_Fish, angleZ_Fish));

		// Restarts the track once curFrame passes maxFrame.
		if (curFrame  > maxFrame) 
		{
			curFrame = 0;
		}

		CheckCollision_FishAndBullet ();
	}

	// 鱼和子弹之间的碰撞检测
	private List<CollisionPoint> GetCollisionPoint_Fish(Camera camera)
	{
		// The first call creates one CollisionPoint per marker. Later calls update those same
		// objects in place, so the list keeps the count it had on its first call.
		if (collisionPointArr_Fish == null) 
		{
			collisionPointArr_Fish = new List<CollisionPoint> ();
			for (int i = 0; i < collsionTmArr_Fish.Count; i++) 
			{
				// Screen coordinates are truncated to whole pixels.
				Vector3 collision_Screen = camera.WorldToScreenPoint (collsionTmArr_Fish[i].position);
				collisionPointArr_Fish.Add (new CollisionPoint((int)collision_Screen.x, (int)collision_Screen.y));
			}
		} 
		else 
		{
			for (int i = 0; i < collsionTmArr_Fish.Count; i++) 
			{
				Vector3 collision_Screen = camera.WorldToScreenPoint (collsionTmArr_Fish[i].position);
				collisionPointArr_Fish[i].x = (int)collision_Screen.x;
				collisionPointArr_Fish[i].y = (int)collision_Screen.y;
			}
		}

		return collisionPointArr_Fish;
	}
	private List<CollisionPoint> GetCollisionPoint_Bullet(Camera camera)
	{
		if (collisionPointArr_Bullet == null) 
		{
			collisionPointArr_Bullet = new List<CollisionPoint> ();
			for (int i = 0; i < collsionTmArr_Bullet.Count; i++) 
			{
				Vector3 collision_Screen = camera.WorldToScreenPoint (collsionTmArr_Bullet[i].position);
				collisionPointArr_Bullet.Add (new CollisionPoint((int)collision_Screen.x, (int)collision_Screen.y));
			}
		} 
		else 
		{
			for (int i = 0; i < collsionTmArr_Bullet.Count; i++) 
			{
				Vector3 collision_Screen = camera.WorldToScreenPoint (collsionTmArr_Bullet[i].position);
				collisionPointArr_Bullet[i].x = (int)collision_Screen.x;
				collisionPointArr_Bullet[i].y = (int)collision_Screen.y;
			}
		}
		return collisionPointArr_Bullet;
	}
	
	private void CheckCollision_FishAndBullet()
	{
		if (!go_Bullet.activeSelf) 
		{
			return;
		}
		// The fish is projected through the main camera and the bullet through camera_Bullet. Both
		// point sets end up in screen pixels.
		if (BY_FishCollision.OccurCollision (GetCollisionPoint_Fish (Camera.main), GetCollisionPoint_Bullet(camera_Bullet)))
		{
			Debug.LogError ("碰到了");
		}
	}
}

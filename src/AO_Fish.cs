/*
 * Represents one fish on screen. It builds the fish's body, hit effect and collision markers once,
 * and Init resets them each time the pooled object is reused. Each frame, NormalUpdate places the
 * fish along its track at curFrame, and AddFrame moves curFrame forward. Deal applies bullet
 * damage and fishHitGun handles a fish that reaches the gun; both mark the fish dead through
 * FishManager and hand the body back to the pool through HideFishObj. Delayed steps go through
 * MonoBehaviour.Invoke by method name on the attached AO_FishMono.
 */
using UnityEngine;
using Sdk;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.Data;

public class AO_Fish
{
	const string TAG = "AO_Fish ";
	
	public int id;

	public int fishNum;
	
	public AO_Custom.FishTeam.FishData fishData;
	
	public GameObject go_FishBody;
	
	public float fishAngleX;
	public float fishAngleY;
	public float fishAngleZ;
	
	public bool isDead = false;
	
	public Animation anim;
	public AO_FishAnimInfo m_pAnimationInfo;
	
	public MeshFilter m_mesh=null;
	public Renderer m_fishRender;
	public Material m_orginMaterial;
	public Shader m_orginShader;
	/// <summary>
	/// curFrame indexes the track points and is clamped to maxFrame, which is set from the track's
	/// point count in SetFishTrack; frameSpeed is how many points each AddFrame moves forward.
	/// </summary>
	public int maxFrame;
	public int curFrame;
	public int frameSpeed = 1;
	
	public float x_Pos;
	public float y_Pos;
	public float z_Pos;
	
	public GameObject hitGunbomb;
	
	public AO_FishMono fishMono;
	
	public GameObject eff_fish_bingdong;//冰冻效果
	public bool isFrozen = false;
	
	public bool isHaveLock = false;
	
	public Transform fishHp_tm;

	/// <summary>
	/// Screen-space copies of vexList, refilled in place by WorldToScreenPoint.
	/// </summary>
	protected List<CollisionPoint> m_lisCollisionPoint=new List<CollisionPoint>();

	public List<Transform> vexList = new List<Transform>();

	public BY_FishTrack fishTrack = new BY_FishTrack();

	/// <summary>
	/// Pool flag: CreateFish reuses only fish where this is false, and HideFishObj clears it.
	/// </summary>
	public bool isUseIng = false;

	public string m_freezeBeforeAnimName = string.Empty;

	/// <summary>
	/// Twirl angles indexed by attack phase, so the phase must be 0 to 2.
	/// </summary>
	public int[] hitAngleArr = { 8,12,15 };
	
	/// <summary>
	/// Parking spot far off-screen for a hidden body.
	/// </summary>
	public Vector3 dealFishVPos = new Vector3(10000,10000,0);
	
	public AO_Fish(AO_Custom.FishTeam.FishData fishData)
	{
		// FishManager.self is read directly here, so FishManager.Self() must have run before any
		// fish is built.
		id = FishManager.self.CreateFishId();
		
		this.fishData = fishData;
		this.fishNum = fishData.fishNum;
		
		// Falls back to the first loaded body if this fishNum was never loaded through
		// LoadFishBodyToList.
		GameObject fishGo = FishManager.self.GetFishPrefabByFishNum(fishNum);
		this.go_FishBody = Tools.Instantiate(fishGo, AO_GameMain.self.fishContain.transform,Vector3.zero,Vector3.one);

		int fishAtkLv = fishData.GetFishAtkPhase();
		hitGunbomb = Tools.Instantiate(AO_GameMain.self.hitGunbombArr[fishAtkLv], AO_GameMain.self.fishContain.transform,Vector3.zero,Vector3.one);

		// Restores the prefab's own scale on the effect after instantiation.
		hitGunbomb.transform.localScale = AO_GameMain.self.hitGunbombArr[fishAtkLv].transform.localScale;
		this.anim = go_FishBody.transform.FindChild(fishNum.ToString()).GetComponent<Animation>();
		Transform tm = go_FishBody.transform;
		// Expects four children named Collsion0 to Collsion3; WorldToScreenPoint reads each one's
		// position.
		for (int i = 0; i < 4; i++)
		{
			Transform vex = tm.FindChild("Collsion" + i);
			vexList.Add(vex);
		}
		
		//初始化冰冻效果
		this.eff_fish_bingdong = go_FishBody.transform.FindChild("eff_fish_bingdong").gameObject;

		this.fishMono = go_FishBody.AddComponent<AO_FishMono>();
		this.fishMono.fish = this;
		
		// Both the constructor and the pool reuse in CreateFish go through Init, so all per-use
		// state is reset there.
		this.Init(fishData);
	}
	
	public void Init(AO_Custom.FishTeam.FishData fishData)
	{
		isUseIng = true;
		
		this.fishData = fishData; 
		
		this.go_FishBody.transform.localScale = Vector3.one*fishData.modelScale;
		
		this.eff_fish_bingdong.SetActive(false);

		// Play_First registers the fish with the animation manager only the first time; later
		// calls reuse the record.
		AO_FishAnimManage.self.Play_First(this, "swim0");
		this.isDead = false;

		this.eff_fish_bingdong.SetActive(false);
		this.hitGunbomb.SetActive(false);
		
		this.go_FishBody.SetActive(true);

		this.curFrame = 0;
		
		this.frameSpeed = fishData.speed;
		
		// Restarts the track, but curFrame was already zeroed, so the fish starts at the first
		// point.
		SetFishTrack(fishData.trackNum);
	}
	
	public void WorldToScreenPoint()
	{
		// The CollisionPoint objects are reused, so the list grows only on the first call and
		// keeps the same objects afterwards.
		for (int j = 0; j < this.vexList.Count; j++)
		{
			Vector3 defenceVec = AO_GameMain.self.CameraFish.WorldToScreenPoint(this.vexList[j].position);
			if (j < this.m_lisCollisionPoint.Count)
			{	
				this.m_lisCollisionPoint[j].x = (int)defenceVec.x;
				this.m_lisCollisionPoint[j].y = (int)defenceVec.y;
			}
			else
			{
				this.m_lisCollisionPoint.Add(new CollisionPoint((int)defenceVec.x, (int)defenceVec.y));
			}
		}
	}
	
	public List<CollisionPoint> GetCollisions()
	{
		// Returns the live list, so callers should run WorldToScreenPoint first to get this
		// frame's values.
		return this.m_lisCollisionPoint;
	}
	//处理碰撞
	public void Deal(AO_Bullet bullet)
	{
		// Example: hp 10 with attack 4 leaves 6 and the fish lives; the third hit leaves -2 and
		// the fish dies.
		fishData.hpValue = fishData.hpValue - AO_Param.GetGunAtkValue(bullet.isViolent);
		if (fishData.hpValue > 0)
		{
			return;
		}
		
		HideFishHp();
		
		// isDead is set inside SetFishDead before the removal, because RemoveLastFishLiveFromList
		// checks isDead on every stored fish, this one included.
		SetFishDead();

		CheckIsGainAward();

		if (AO_FishAnimManage.self.IsHaveAnimationAct(this,"dead0"))
		{
			AO_FishAnimManage.self.Play(this,"dead0");
			// Scale effect after 0.05 s and hide after 1 s, so the death animation stays visible
			// until then.
			fishMono.Invoke("DeadScaleAnim",0.05f);
			fishMono.Invoke("HideFishObj",1f);
		}
		else
		{
			HideFishObj();
		}
	}
	
	public void SetFishDead()
	{
		isDead = true;
		FishManager.self.RemoveLastFishLiveFromList(this);
	}
	
	public void HideFishObj()
	{
		this.go_FishBody.SetActive(false);

		isUseIng = false;

		// Parking the body at dealFishVPos keeps a hidden fish far off-screen before its next
		// Init.
		this.go_FishBody.transform.localPosition = dealFishVPos;
	}
	
	public void SetFishTrack(int trackNum)
	{
		// Track numbers below 8000 pass true as the track's second setting.
		this.fishTrack.Reset(trackNum,trackNum < 8000);
		maxFrame = this.fishTrack.GetTrackPointSize();
	}
	
	public void fishHitGun()
	{
		// Once the game is over, the fish is hidden without hurting the gun or calling
		// SetFishDead.
		if (AO_GameMain.self.gunHp <= 0 || AO_FailUI.self.gameObject.activeSelf)
		{//游戏结束
			isDead = true;
			HideFishObj();
			return;
		}

		AO_GameMain.self.MinusGunHp(fishData.atkValue);
		
		SetFishDead();
	
		// Converts the fish position from the fish camera to the bullet camera, so the explosion
		// appears where the fish was.
		Vector3 vec = AO_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody.transform.position);
		vec = AO_GameMain.self.CameraGunBullet.ScreenToWorldPoint(vec);
		
		hitGunbomb.transform.localPosition = vec;
		
		hitGunbomb.SetActive(true);
		
		this.go_FishBody.SetActive(false);
		
		AnimationState _animationState = AO_GameMain.self.CameraBackGround_anim["eff_cam_zhenbo"] as AnimationState;
		// Setting time to 0 restarts the camera shake clip from its start.
		_animationState.time = 0;
		
		int fishAtkLv = fishData.GetFishAtkPhase();
		AO_GameMain.self.CameraBackGround_twirlEffect.angle = hitAngleArr[fishAtkLv];

		fishMono.Invoke("HideFishObj",1.5f);
	}
	
	public void AddFrame()
	{			
		// A frozen fish stays on its current track point until Unfreeze runs.
		if (isFrozen)
		{
			return;
		}

		this.curFrame = this.curFrame + frameSpeed;

		// Example: curFrame 98, speed 3, maxFrame 100 gives 101, which is clamped to 100.
		if (this.curFrame > this.maxFrame)
		{
			this.curFrame = this.maxFrame;
		}
	}
	
	public void NormalUpdate()
	{
		if (isDead)
		{
			return;
		}
       
		float tempX = 0f;
		float tempY = 0f;
		float tempZ = 0f;
        float x = 0f;
        float y = 0f;
        float z = 0f;
		int out_Sign = 0;
      
		// The second lookup overwrites the angles, so the rotation comes from the next point while
		// the position comes from this one.
		bool result = this.fishTrack.GetIndexTrackPoint(this.curFrame, ref tempX, ref tempY, ref tempZ, ref fishAngleX, ref fishAngleY, ref fishAngleZ, ref out_Sign);
        // Reaching the last track point counts as reaching the gun.
        if (this.curFrame + 1 < this.maxFrame)
        {
			this.fishTrack.GetIndexTrackPoint(this.curFrame + 1, ref x, ref y, ref z, ref fishAngleX, ref fishAngleY, ref fishAngleZ, ref out_Sign);
        }
        else
        {
			fishHitGun();
       		x=tempX;
       		y=tempY;
       		z=tempZ;
        }
        float temp = this.curFrame - this.curFrame;
        this.x_Pos = tempX + (x - tempX) * temp;
        this.y_Pos = tempY + (y - tempY) * temp;
        this.z_Pos = tempZ + (z - tempZ) * temp;   
        
        // The track's x and y become local x and z (y minus 5); local height is fixed at -98 and
        // the track z is not used.
        this.go_FishBody.transform.localPosition = new Vector3(this.x_Pos,   -98,  this.y_Pos-5);	      		

        this.go_FishBody.transform.rotation = Quaternion.Euler(new Vector3(this.fishAngleX, this.fishAngleY, this.fishAngleZ));
       
        // The !isDead check stops a second fishHitGun in the same frame, because the end-of-track
        // branch above already marks the fish dead.
        if (!isDead && AO_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody.transform.localPosition).x < 40)
        {
			fishHitGun();
        }
        
        SetFishHp();
    }

    //判断是否打到奖励
    public void CheckIsGainAward()
    {
		Vector3 toSceenVec = AO_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody.transform.position);
		// Converts to coordinates relative to the screen centre, which CreateDropItem receives.
		toSceenVec.x = toSceenVec.x - Happy_BuYu.GlobalVO.BY_GlobalData.w_Screen / 2;
	    	toSceenVec.y = toSceenVec.y - Happy_BuYu.GlobalVO.BY_GlobalData.h_Screen / 2;
    		
		if (fishData.dropItemAmount > 0)
		{
			int maxChance = 10000;
			// Random.Range with ints excludes the upper bound, so n is 0 to 9999. With odds 500, n
			// of 0 to 500 wins, which is 501 in 10000.
			int n = UnityEngine.Random.Range(0, maxChance);
			if (n <= fishData.odds)
			{
				int amount = 0;
				if (AO_GameMain.self.m_fishAward.ContainsKey(fishNum))
				{
					amount = AO_GameMain.self.m_fishAward[fishNum];
				}
				
				// m_fishAward counts drops per fishNum, so a fish type stops dropping once it
				// reaches maxDropAmount.
				if (amount < fishData.maxDropAmount)
				{
					AO_DropItem.CreateDropItem(toSceenVec, fishData, 1);
					if (AO_GameMain.self.m_fishAward.ContainsKey(fishNum))
					{
						AO_GameMain.self.m_fishAward[fishNum] = AO_GameMain.self.m_fishAward[fishNum]+1;
					}
					else
					{
						AO_GameMain.self.m_fishAward.Add(fishNum, 1);
					}
				}
			}
		}

		// This call runs on every death, whatever the roll above gave.
		AO_DropItem.CreateDropItem(toSceenVec, fishData, 0);
    }

	public void Frozen()
	{			
		if(isDead)
		{
			return;
		}
		
		Vector3 vec = AO_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody.transform.position);
		//不在屏幕里面的鱼--不冰冻
		if (vec.x < 0 || vec.x > Happy_BuYu.GlobalVO.BY_GlobalData.w_Screen || vec.y < 0 || vec.y > Happy_BuYu.GlobalVO.BY_GlobalData.h_Screen)
		{
			return;
		}
		
		eff_fish_bingdong.SetActive(true);
		isFrozen = true;
		// The current animation name is saved so it can be resumed after the freeze.
		m_freezeBeforeAnimName = AO_FishAnimManage.self.GetCurAnimName(this);
		AO_FishAnimManage.self.Stop(this);
		
		// Cancelling first means freezing again restarts the timer instead of scheduling a second
		// Unfreeze.
		fishMono.CancelInvoke("Unfreeze");
		fishMono.Invoke("Unfreeze", AO_Param.skill_frozen.GetFloatCurTime());
	}

	public int GetFishAndGunAngle(GameObject gun)
	{
		Vector3 vec = AO_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody.transform.position);
		
		return AO_Tools.GetSceenOnePointToGunAngle_Left(vec.x, vec.y, gun);
	}

	public bool CheckFishIsInScreen()
	{
		Vector3 vec = AO_GameMain.self.CameraFish.WorldToScreenPoint(go_FishBody.transform.localPosition);

		// Bounds are inclusive, so a point exactly on the screen edge counts as on screen.
		if (vec.x >= 0 && vec.x <= Happy_BuYu.GlobalVO.BY_GlobalData.w_Screen
			&& vec.y >= 0 && vec.y <= Happy_BuYu.GlobalVO.BY_GlobalData.h_Screen
				)
		{
			return true;
		}

		return false;
	}

	public void SetFishHp()
	{

	}

	public void HideFishHp()
	{
	}
	
}

using System;
using Sdk;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace  Happy_BuYu.Miner
{

	public class BY_MinerFishBase : BY_FishBase	
	{
		private const string TAG = "BY_MinerFishBase ";

        public enum TYPE_Direction
		{
			TYPE_Left = 1,
			TYPE_Right
		}
		
		public enum TYPE_FishLocus
		{
			TYPE_1 = 1,
			TYPE_2,
			TYPE_3,
			TYPE_4
		}
		
		public enum TYPE_MinerFishBreed
		{
			TYPE_CommonFish = 1,
			TYPE_ObstacleFish,
			TYPE_SpecialFish,
			TYPE_SpecialObstacles
		}
		
		public enum TYPE_MinerFishStatus
		{
			TYPE_Normal_STATUS = 1,
			TYPE_Caught_STATUS,
			TYPE_Freeze_STATUS,
			TYPE_Stop_STATUE,
			TYPE_Death_STATUS,
			TYPE_explodeDeath_STATUS
		}
		public TYPE_Direction direction = TYPE_Direction.TYPE_Left;
		public int locusNum;
		public float swimSpeed = 1f;
		public Vector3 v3_NextPos;
		protected byte index_Position;
		public byte swimLayer;
		public int CollisionWidth;
		public int CollisionHeight;
		public Vector3 v3_InitPos;
		public Vector3 startPos_2D;
		public Vector3[] locusPosition;
		public TYPE_MinerFishStatus m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
		public TYPE_MinerFishBreed fishBreed;
		public int fishNum;
		public float delayLoadTime;
		private float enterTime;
		public float dragSpeedScale;
		private Vector3 finalPosition = new Vector3(0.2f, 4f, 0f);
		private float moveSpeed = 1.001f;
		private float stopTime = 0.1f;
		private float rotateion = 8f;
		public int score;
		public float markBodyScale;
		public int fishDebrisOdds;
		public int[] fishDebrisAmount;
		public int fishDebrisNum;
		private BY_HookBase catchFishHook;
		private float scaleValue;
		private float finalValue;
		private float startTime2;
		private float startTime3;
		private float dieTime;
		private float playStarTime;
		/// <summary>
		/// Returns false when the model cannot be loaded or cloned; on failure m_pFishBodyInfo is
		/// not replaced.
		/// </summary>
		public virtual bool SetFishData(MinerFishData fishData)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			fishBreed = TYPE_MinerFishBreed.TYPE_CommonFish;
			m_iFishType = fishData.fishType;
			score = fishData.score;
			fishNum = fishData.num;
			// Without a path record the fish starts just off one screen edge. The border distance
			// is scaled from a 1200-wide layout: at 2400 wide, a distance of 50 gives x = 600 +
			// 100.
			MinerFishLocus fishLocusByNum = BY_GoldenMinerData.GetFishLocusByNum(locusNum);
			if (fishLocusByNum != null)
			{
				swimLayer = fishLocusByNum.layer;
				v3_InitPos = fishLocusByNum.v3_startPos;
				startPos_2D = fishLocusByNum.StartPos_2D;
			}
			else if (direction == TYPE_Direction.TYPE_Right)
			{
				float x = 600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f);
				startPos_2D = new Vector3(x, startPos_2D.y, 0f);
			}
			else
			{
				float x2 = -(600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f));
				startPos_2D = new Vector3(x2, startPos_2D.y, 0f);
			}
			var gameglobalparam = GDUtil.globalParams as BY_GameGlobalParam;
			m_key = GetKey();
			swimSpeed = fishData.swimSpeed * BY_GoldenMinerData.CHANGE_SCALE;
			dragSpeedScale = fishData.dragSpeedScale;
			markBodyScale = fishData.markBodyScale;
			fishDebrisOdds = fishData.fishDebrisOdds;
			fishDebrisAmount = fishData.fishDebrisAmount;
			fishDebrisNum = fishData.fishDebrisNum;
			// collisionSize must hold at least two values: width, then height.
			CollisionWidth = fishData.collisionSize[0];
			CollisionHeight = fishData.collisionSize[1];
			// The aquarium model is tried first; the fishing-ground key is the fallback.
			UnityEngine.Object fishSource = AssetUtil.GetAsset(0, "SGamePrefab/Aquarium/fish/" + m_iFishType, true);
			if (fishSource == null)
			{
				if (CPrint.isPrint)
				{
					Debug.LogError("BY_MinerFishBase 水族箱资源中没有此模型，路径=" + m_key);
				}
				fishSource = AssetUtil.GetAsset(0, m_key, true);
				if (fishSource == null)
				{
					if (CPrint.isPrint)
					{
						Debug.LogError("BY_MinerFishBase 渔场资源中没有此模型，路径=" + m_key);
					}
					return false;
				}
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(fishSource) as GameObject;
			if (gameObject == null)
			{
				Debug.LogError("BY_MinerFishBase 克隆模型失败，路径=" + m_key);
				return false;
			}
			// A 270 degree turn on y is applied before the scale and before the path aims the fish
			// with LookAt.
			gameObject.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
			gameObject.transform.localScale = Vector3.one * fishData.bodyScale;
			gameObject.SetActive(true);
			m_pFishBodyInfo = gameObject;
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerFishBase 获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
				return false;
			}
			InitOther();
			return true;
		}
		/// <summary>
		/// Same as the single-mode loader, but the start layout comes from the point data, and
		/// scale and debris values are not copied.
		/// </summary>
		public virtual bool SetFishData(MinerDoubleFishData fishData, MinerDoubleFishPointData fishPointData)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			fishBreed = TYPE_MinerFishBreed.TYPE_CommonFish;
			m_iFishType = fishData.fishType;
			score = fishData.score;
			fishNum = fishData.num;
			if (fishPointData != null)
			{
				// hierarchy is cast to a byte, so any value over 255 wraps.
				swimLayer = (byte)fishPointData.hierarchy;
				v3_InitPos = fishPointData.v3_startPos;
				startPos_2D = fishPointData.StartPos_2D;
			}
			else if (direction == TYPE_Direction.TYPE_Right)
			{
				float x = 600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f);
				startPos_2D = new Vector3(x, startPos_2D.y, 0f);
			}
			else
			{
				float x2 = -(600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f));
				startPos_2D = new Vector3(x2, startPos_2D.y, 0f);
			}
			var gameglobalparam = GDUtil.globalParams as BY_GameGlobalParam;
			m_key = GetKey();
			swimSpeed = fishData.swimSpeed * BY_GoldenMinerData.CHANGE_SCALE;
			dragSpeedScale = fishData.dragSpeedScale;
			CollisionWidth = fishData.collisionSize[0];
			CollisionHeight = fishData.collisionSize[1];
			UnityEngine.Object fishSource = AssetUtil.GetAsset(0, "SGamePrefab/Aquarium/fish/" + m_iFishType, true);
			if (fishSource == null)
			{
				if (CPrint.isPrint)
				{
					Debug.LogError("BY_MinerFishBase 水族箱资源中没有此模型，路径=" + m_key);
				}
				fishSource = AssetUtil.GetAsset(0, m_key, true);
				if (fishSource == null)
				{
					if (CPrint.isPrint)
					{
						Debug.LogError("BY_MinerFishBase 渔场资源中没有此模型，路径=" + m_key);
					}
					return false;
				}
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(fishSource) as GameObject;
			if (gameObject == null)
			{
				Debug.LogError("BY_MinerFishBase 克隆模型失败，路径=" + m_key);
				return false;
			}
			gameObject.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
			gameObject.transform.localScale = Vector3.one * fishData.bodyScale;
			gameObject.SetActive(true);
			m_pFishBodyInfo = gameObject;
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerFishBase 获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
				return false;
			}
			InitOther();
			return true;
		}
		private void InitOther()
		{
			Transform transform = null;
			transform = TransforUtil.GetBone("eff_fish_bingdong", m_pFishBodyInfo.transform);
			if (transform != null)
			{
				transform.gameObject.SetActive(false);
				m_dicSpeStatus[BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS] = transform.gameObject;
			}
			transform = TransforUtil.GetBone("eff_jiansu", m_pFishBodyInfo.transform);
			if (transform != null)
			{
				eff_jiansu = transform.gameObject;
				eff_jiansu.SetActive(false);
			}
			Transform transform2 = m_pFishBodyInfo.transform.FindChild("eff_special");
			if (transform2 != null)
			{
				transform2.gameObject.SetActive(false);
			}
			m_lisCollisionPoint.Clear();
			m_lisCollsion3dPoint.Clear();
			Transform transform3 = null;
			// Collision points are bones Point0, Point1 and so on, up to ten. The scan stops at
			// the first gap, so Point3 without Point2 is ignored.
			for (int i = 0; i < 10; i++)
			{
				transform3 = TransforUtil.GetBone("Point" + i, m_pFishBodyInfo.transform);
				if (transform3 == null)
				{
					break;
				}
				m_lisCollsion3dPoint.Add(transform3);
			}
			transform = TransforUtil.GetBone("autofire", m_pFishBodyInfo.transform);
			if (transform == null)
			{
				m_pAutoFirePos = new GameObject("autofire");
				// With no autofire bone this needs at least Point0; an empty list throws here.
				m_pAutoFirePos.transform.parent = m_lisCollsion3dPoint[0].parent;
				m_pAutoFirePos.transform.localPosition = Vector3.zero;
			}
			else
			{
				m_pAutoFirePos = transform.gameObject;
			}
			transform = TransforUtil.GetBone("realyAutofire", m_pFishBodyInfo.transform);
			if (transform == null)
			{
				m_pRealyAutoFirePos = new GameObject("realyAutofire");
				m_pRealyAutoFirePos.transform.parent = m_pAutoFirePos.transform.parent;
				// The fallback realyAutofire sits 0.2 units ahead of autofire along local z.
				m_pRealyAutoFirePos.transform.localPosition = m_pAutoFirePos.transform.localPosition + new Vector3(0f, 0f, 0.2f);
			}
			else
			{
				m_pRealyAutoFirePos = transform.gameObject;
			}
			InitShader();
			InitAnim();
			enterTime = Time.time;
		}
		/// <summary>
		/// Puts the fish back on its path. With init set it jumps to the start; otherwise it picks
		/// its first target from its facing and direction.
		/// </summary>
		public void ResetPosition(bool init = true)
		{
			index_Position = 0;
			if (locusPosition != null)
			{
				if (init)
				{
					m_pFishBodyInfo.transform.position = v3_InitPos;
				}
				else if (Convert.ToInt16(m_pFishBodyInfo.transform.localRotation.eulerAngles.y) == 90)
				{
					if (direction == TYPE_Direction.TYPE_Left)
					{
						index_Position = 1;
					}
				}
				else if (direction == TYPE_Direction.TYPE_Right)
				{
					index_Position = 1;
				}
				// locusPosition needs one element, or two when index 1 is chosen.
				v3_NextPos = locusPosition[(int)index_Position];
				m_pFishBodyInfo.transform.LookAt(v3_NextPos);
			}
		}
		public virtual void UpdateDelay()
		{
			// A delayed fish stays still until delayLoadTime has passed since InitOther. After
			// that the delay is cleared so this check runs only once.
			if (delayLoadTime > 0f)
			{
				if (Time.time - enterTime < delayLoadTime)
				{
					return;
				}
				delayLoadTime = 0f;
				ResetPosition(true);
			}
			// Only normal fish move or refresh their collision points, and only while the game is
			// running or in the ready phase. Frozen, caught and stopped fish stay in place.
			if ((m_fishStatus == TYPE_MinerFishStatus.TYPE_Normal_STATUS && (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME || BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_REDAYGO)))
			{
				ComputeCollisionPoint();
                // Obstacle fish keep their collision points but never swim.
                if (fishBreed != TYPE_MinerFishBreed.TYPE_ObstacleFish && locusPosition != null)
				{
					moveFish();
				}
			}
			else if (m_fishStatus == TYPE_MinerFishStatus.TYPE_Death_STATUS)
			{
				// The reward animation starts once, 0.2 s after death; resetting playStarTime to
				// zero blocks any repeat.
				if (playStarTime > 0f && Time.time - playStarTime >= 0.2)
				{
					if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multi)
					{
						UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(20f, 288f, 0f), catchFishHook);
					}
					else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Double_TYPE)
					{
                        if (fishBreed != TYPE_MinerFishBreed.TYPE_SpecialObstacles)
						{
							if (catchFishHook != null && catchFishHook.posIndex == 1)
							{
								UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(254f, 288f, 0f), catchFishHook);
							}
							else
							{
								UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(-200f, 288f, 0f), catchFishHook);
							}
						}
					}
					else if (BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multiplayer_TYPE)
					{
						if (catchFishHook != null && catchFishHook.posIndex == 0)
						{
							UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(-390f, 315f, 0f), catchFishHook);
						}
						else if (catchFishHook != null && catchFishHook.posIndex == 1)
						{
							UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(-115f, 315f, 0f), catchFishHook);
						}
						else if (catchFishHook != null && catchFishHook.posIndex == 2)
						{
							UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(130f, 315f, 0f), catchFishHook);
						}
						else
						{
							UI_MinerBase.GetInstance().PlayStarAni(this, Tools.GetVector3(370f, 315f, 0f), catchFishHook);
						}
					}
					playStarTime = 0f;
				}
				// The shrink is not bounded by finalValue; it stops only because the fish reaches
				// finalPosition and is handed off after about 16 frames.
				float num = m_pFishBodyInfo.transform.localScale.x - scaleValue;
				m_pFishBodyInfo.transform.localScale = Vector3.one * num;
				float num2 = Vector3.Distance(m_pFishBodyInfo.transform.position,finalPosition);
				// moveSpeed was set per frame in HandDeathStatus, so this flight does not use
				// Time.deltaTime and depends on frame rate.
				if (num2 > moveSpeed)
				{
					Vector3 vector = finalPosition - m_pFishBodyInfo.transform.position;
					vector.Normalize();
					Vector3 vector2 = vector * moveSpeed;
					m_pFishBodyInfo.transform.position = m_pFishBodyInfo.transform.position + vector2;
				}
				else
				{
					// Handing off the caught fish ends the death flight. The early return skips
					// the rotation for the last frame.
					BY_MinerGame.GetInstance().HandleCaughtFish(this, catchFishHook);
					if (fishBreed == TYPE_MinerFishBreed.TYPE_CommonFish && BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multi)
					{
						// This cast assumes every common fish in multi mode is a
						// BY_MinerCommonFish; any other subclass would throw here.
						var bY_MinerCommonFish = (BY_MinerCommonFish)this;
						BY_MinerGame.GetInstance().fishManage.AppearFishRule(m_iFishType, bY_MinerCommonFish.fishNum);
					}
					return;
				}
				// Spin speeds up by 8 degrees each frame and the z angle is held at 240 or more.
				// After 15 frames, 360 - 128 = 232 is held at 240.
				float num3 = 360f - rotateion;
				if (num3 <= 240f)
				{
					num3 = 240f;
				}
				// Quaternion x and y components are passed where Euler angles are expected, so
				// this yields a near-zero x and y tilt rather than keeping the current ones.
				m_pFishBodyInfo.transform.localRotation = UnityEngine.Quaternion.Euler(m_pFishBodyInfo.transform.localRotation.x, m_pFishBodyInfo.transform.localRotation.y, num3);
				rotateion += 8f;
			}
			else if (m_fishStatus == TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS && Time.time - dieTime > 0f)
			{
				BY_MinerGame.GetInstance().HandleCaughtFish(this, catchFishHook);
				return;
			}
		}
		/// <summary>
		/// Starts the catch flight toward pos. Step sizes are fixed from the current scale and
		/// distance, so this must run once, before UpdateDelay.
		/// </summary>
		public void HandDeathStatus(Vector3 pos, BY_HookBase hookBase)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Death_STATUS;
			finalPosition = pos;
			catchFishHook = hookBase;
			// The cast below requires every obstacle fish to be a BY_MinerObstacleFish.
			if (fishBreed == TYPE_MinerFishBreed.TYPE_ObstacleFish)
			{
				BY_MinerParamRecord.CreateInstance().DicAddCount("21", 1);
				BY_MinerPropGoods propGoods = ((BY_MinerObstacleFish)this).propGoods;
				if (propGoods != null && propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TREASUREBOX && propGoods.m_GoodsEffect != null)
				{
					BY_MinerParamRecord.CreateInstance().DicAddCount("23", 1);
				}
			}
			else
			{
				BY_MinerParamRecord.CreateInstance().DicAddCount("22", 1);
			}
			// Shrink step per frame: with scale 1.0 this is (1.0 - 0.6) / 12 = 0.0333, so the body
			// loses 40% of its scale over 12 frames.
			scaleValue = (m_pFishBodyInfo.transform.localScale.x - m_pFishBodyInfo.transform.localScale.x * 0.6f) / 12f;
			finalValue = m_pFishBodyInfo.transform.localScale.x * 0.4f;
			startTime2 = Time.time;
			// Step length per frame, not per second. Dividing the distance by 16 makes the death
			// flight take about 16 frames at any distance. A distance of 8 gives a step of 0.5.
			moveSpeed = Vector3.Distance(m_pFishBodyInfo.transform.position, finalPosition) / 16f;
			playStarTime = Time.time;
			// Clearing the collision points keeps a dying fish from being hit again.
			m_lisCollsion3dPoint.Clear();
			m_lisCollisionPoint.Clear();
		}
		public void HandExplodeDeath()
		{
			// Obstacles are removed at once, with no fade.
			if (fishBreed == TYPE_MinerFishBreed.TYPE_ObstacleFish)
			{
				BY_MinerGame.GetInstance().HandleCaughtFish(this, catchFishHook);
				return;
			}
			m_fishStatus = TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS;
			m_iCurDeadTime = 0;
			BY_MinerFishManage.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[1]);
			// Twice the death animation length, so the fade lasts about two playthroughs.
			float animTime = BY_MinerFishManage.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[1]) * 2f;
			var fishFadeOut = m_pFishBodyInfo.AddComponent<FishFadeOut>();
			fishFadeOut.render = m_fishRender;
			fishFadeOut.sharedMat_Init = m_orginMaterial;
			// Type 29 fades in one pass of the animation length; other types take two passes.
			if (m_iFishType == 29)
			{
				fishFadeOut.period = animTime / 2f;
			}
			else
			{
				fishFadeOut.period = animTime;
			}
			dieTime = Time.time + fishFadeOut.period;
			m_lisCollsion3dPoint.Clear();
			m_lisCollisionPoint.Clear();
		}
		protected virtual void moveFish()
		{
			float num = Vector3.Distance(m_pFishBodyInfo.transform.position,v3_NextPos);
			if (num > Time.deltaTime * swimSpeed)
			{
				Vector3 vector = v3_NextPos - m_pFishBodyInfo.transform.position;
				vector.Normalize();
				Vector3 vector2 = vector * Time.deltaTime * swimSpeed;
				m_pFishBodyInfo.transform.position = m_pFishBodyInfo.transform.position + vector2;
			}
			else
			{
				// At the end of the path it wraps to point 0, so the fish loops forever.
				index_Position += 1;
				if (index_Position < locusPosition.Length)
				{
					v3_NextPos = locusPosition[(int)index_Position];
				}
				else
				{
					index_Position = 0;
					v3_NextPos = locusPosition[(int)index_Position];
				}
				m_pFishBodyInfo.transform.LookAt(v3_NextPos);
				// The screen edge is checked only when a path point is reached. A fish at or past
				// either edge then adds to a separate counter.
				Vector3 vector3 = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
				if (vector3.x >= 1200f * (BY_GlobalData.w_Screen / 1200f))
				{
					BY_MinerParamRecord.CreateInstance().DicAddCount("28", 1);
				}
				else if (vector3.x <= 0f)
				{
					BY_MinerParamRecord.CreateInstance().DicAddCount("25", 1);
				}
			}
		}
		public override void ComputeCollisionPoint()
		{
			// The first call after a Clear builds the list. Later calls update the entries in
			// place, so the 2D and 3D lists must keep the same length.
			bool flag = m_lisCollisionPoint.Count == 0;
			for (int i = 0; i < m_lisCollsion3dPoint.Count; i++)
			{
				Vector3 vector = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(m_lisCollsion3dPoint[i].position);
				if (flag)
				{
					m_lisCollisionPoint.Add(new CollisionPoint((int)vector.x, (int)vector.y));
				}
				else
				{
					m_lisCollisionPoint[i].x = (int)vector.x;
					m_lisCollisionPoint[i].y = (int)vector.y;
				}
			}
		}
		/// <summary>
		/// A caught or dying fish ignores freeze changes so its death flow is not interrupted.
		/// </summary>
		public override void HandleRemoveFreezeStatus()
		{
			if (m_fishStatus == TYPE_MinerFishStatus.TYPE_Caught_STATUS || m_fishStatus == TYPE_MinerFishStatus.TYPE_Death_STATUS || m_fishStatus == TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS)
			{
				return;
			}
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			BY_MinerFishManage.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[0]);
		}
		public override void HandleAddFreezeStatus()
		{
			if (m_fishStatus == TYPE_MinerFishStatus.TYPE_Caught_STATUS || m_fishStatus == TYPE_MinerFishStatus.TYPE_Death_STATUS || m_fishStatus == TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS)
			{
				return;
			}
			BY_MinerFishManage.m_animManage.Stop(this, false);
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Freeze_STATUS;
		}
		public virtual void HandleCaughtStatus()
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Caught_STATUS;
		}
		public virtual void DestoryDelay()
		{
			UnityEngine.Object.Destroy(m_pFishBodyInfo);
			m_pFishBodyInfo = null;
			BY_MinerFishManage.m_animManage.Clear(this);
		}
		protected override void InitAnim()
		{
			if (m_pAnimation == null)
			{
				m_pAnimation = m_pFishBodyInfo.transform.FindChild(m_iFishType + string.Empty).GetComponent<Animation>();
			}
			BY_MinerFishManage.m_animManage.Register(this, OnPlayedCallBackFishAni);
			BY_MinerFishManage.m_animManage.ChangeSpeed(this, BY_FishAnimManage.speed_FishAni);
			BY_MinerFishManage.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[0]);
		}
		public override void OnPlayedCallBackFishAni(string actName)
		{
		}
		/// <summary>
		/// Returns false only for an obstacle carrying a torpedo that triggers on contact; such a
		/// fish is not dragged by the hook.
		/// </summary>
		public bool MovePositionByHook()
		{
			if (fishBreed == TYPE_MinerFishBreed.TYPE_ObstacleFish)
			{
				var bY_MinerObstacleFish = (BY_MinerObstacleFish)this;
				BY_MinerPropGoods propGoods = bY_MinerObstacleFish.propGoods;
				if (propGoods != null && propGoods.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_MEETUSE && propGoods.m_GoodsEffect != null && propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TORPEDO)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Finds the free span at height v3Pos.y between obstacles in 2D layout units, then scales
		/// it to world units. The result is ordered by swim direction.
		/// </summary>
		public virtual Vector3[] FindLocusPoint(BY_MinerFishBase[] obstacleFishArr, Vector3 v3Pos)
		{
			float[] values = null;
			float[] values2 = null;
			float num = v3Pos.y;
			float num2 = v3Pos.x;
			float num3 = num + CollisionHeight;
			float num4 = num - CollisionHeight;
			if (obstacleFishArr != null)
			{
				for (int i = 0; i < obstacleFishArr.Length; i++)
				{
					BY_MinerFishBase bY_MinerFishBase = obstacleFishArr[i];
					if (bY_MinerFishBase != null)
					{
						Vector3 startPos_2D = bY_MinerFishBase.startPos_2D;
						// Checks whether this fish's band (y ± CollisionHeight) overlaps or
						// contains the obstacle's band.
						if ((num3 >= startPos_2D.y - (float)bY_MinerFishBase.CollisionHeight && num3 <= startPos_2D.y + (float)bY_MinerFishBase.CollisionHeight) || (num4 >= startPos_2D.y - (float)bY_MinerFishBase.CollisionHeight && num4 <= startPos_2D.y + (float)bY_MinerFishBase.CollisionHeight) || (num3 >= startPos_2D.y + (float)bY_MinerFishBase.CollisionHeight && num4 <= startPos_2D.y + (float)bY_MinerFishBase.CollisionHeight) || (num3 >= startPos_2D.y - (float)bY_MinerFishBase.CollisionHeight && num4 <= startPos_2D.y - (float)bY_MinerFishBase.CollisionHeight))
						{
							if (num2 >= startPos_2D.x)
							{
								// For an obstacle to the left, the span starts past the obstacle's
								// right edge plus the gap and this fish's half-width. The nearest
								// such bound is kept.
								float num5 = startPos_2D.x + (float)bY_MinerFishBase.CollisionWidth + BY_GoldenMinerData.obstacleDistance + (float)CollisionWidth;
								if (values == null || values[0] < num5)
								{
									values = new float[]
								{
									num5,
									num,
									0f
								};
								}
							}
							else
							{
								float num6 = startPos_2D.x - (float)bY_MinerFishBase.CollisionWidth - BY_GoldenMinerData.obstacleDistance - (float)CollisionWidth;
								if (values2 == null || values2[0] > num6)
								{
									values2 = new float[]
								{
									num6,
									num,
									0f
								};
								}
							}
						}
					}
				}
			}
			// When nothing bounds a side, the screen edge plus the border distance is used,
			// unscaled by screen width.
			if (values2 == null)
			{
				float num7 = 600f + BY_GoldenMinerData.borderDistance;
				values2 = new float[]
				{
					num7,
					num,
					0f
				};
			}
			if (values == null)
			{
				float num8 = -(600f + BY_GoldenMinerData.borderDistance);
				values = new float[]
				{
					num8,
					num,
					0f
				};
			}
			Vector3 vector = new Vector3(values[0], values[1]);
			Vector3 vector2 = new Vector3(values2[0], values2[1]);
			if (direction == TYPE_Direction.TYPE_Left)
			{
				return new Vector3[]
				{
					vector * BY_GoldenMinerData.CHANGE_SCALE,
					vector2 * BY_GoldenMinerData.CHANGE_SCALE
				};
			}
			return new Vector3[]
			{
				vector2 * BY_GoldenMinerData.CHANGE_SCALE,
				vector * BY_GoldenMinerData.CHANGE_SCALE
			};
		}
	}
}

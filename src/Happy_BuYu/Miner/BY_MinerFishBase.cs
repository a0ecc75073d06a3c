/*
 * Runs one miner-game fish from setup to removal. Either SetFishData overload copies the config,
 * picks a start position, loads and clones the model, and then InitOther wires up effect bones,
 * collision points, fire anchors, shader and animation, and records enterTime. UpdateDelay is the
 * per-frame tick: it waits out delayLoadTime, then acts on m_fishStatus. A normal fish walks its
 * locus and refreshes its screen-space collision points, a hooked fish shrinks and spins toward a
 * target, and an exploded fish is handed back to the game. HandDeathStatus and HandExplodeDeath
 * switch the status and precompute the values those branches read. FindLocusPoint works out a
 * horizontal swim segment that clears obstacles.
 */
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
		/// <summary>
		/// Decides which side the fallback start x sits on, which locus point ResetPosition(false)
		/// targets, and the order of the two points FindLocusPoint returns.
		/// </summary>
		public TYPE_Direction direction = TYPE_Direction.TYPE_Left;
		public int locusNum;
		public float swimSpeed = 1f;
		public Vector3 v3_NextPos;
		/// <summary>
		/// Index of the current target in locusPosition; moveFish wraps it back to 0 after the last
		/// point.
		/// </summary>
		protected byte index_Position;
		public byte swimLayer;
		public int CollisionWidth;
		public int CollisionHeight;
		public Vector3 v3_InitPos;
		public Vector3 startPos_2D;
		/// <summary>
		/// While this is null the fish never moves, and ResetPosition leaves it where it is.
		/// </summary>
		public Vector3[] locusPosition;
		public TYPE_MinerFishStatus m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
		public TYPE_MinerFishBreed fishBreed;
		public int fishNum;
		public float delayLoadTime;
		private float enterTime;
		public float dragSpeedScale;
		/// <summary>
		/// Target of the death fly-off; HandDeathStatus overwrites it with the caller's position.
		/// </summary>
		private Vector3 finalPosition = new Vector3(0.2f, 4f, 0f);
		/// <summary>
		/// Distance moved per frame during the death fly-off. It is not scaled by deltaTime, and
		/// HandDeathStatus recomputes it.
		/// </summary>
		private float moveSpeed = 1.001f;
		private float stopTime = 0.1f;
		/// <summary>
		/// Grows by 8 each death frame; the z angle is 360 minus this value.
		/// </summary>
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
		/// Returns false when no model can be loaded or cloned, leaving the fish only partly set
		/// up. locusNum and direction must be set before this call, because they pick the start
		/// position.
		/// </summary>
		public virtual bool SetFishData(MinerFishData fishData)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			fishBreed = TYPE_MinerFishBreed.TYPE_CommonFish;
			m_iFishType = fishData.fishType;
			score = fishData.score;
			fishNum = fishData.num;
			MinerFishLocus fishLocusByNum = BY_GoldenMinerData.GetFishLocusByNum(locusNum);
			if (fishLocusByNum != null)
			{
				swimLayer = fishLocusByNum.layer;
				v3_InitPos = fishLocusByNum.v3_startPos;
				startPos_2D = fishLocusByNum.StartPos_2D;
			}
			else if (direction == TYPE_Direction.TYPE_Right)
			{
				// With no locus found, the start sits just off the chosen screen edge. For
				// example, borderDistance 100 and w_Screen 1200 give x = 700 (or -700 on the
				// left), and the existing y is kept.
				float x = 600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f);
				startPos_2D = new Vector3(x, startPos_2D.y, 0f);
			}
			else
			{
				float x = -(600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f));
				startPos_2D = new Vector3(x, startPos_2D.y, 0f);
			}
			var gameglobalparam = GDUtil.globalParams as BY_GameGlobalParam;
			m_key = GetKey();
			// swimSpeed is in world units per second after CHANGE_SCALE; moveFish multiplies it by
			// deltaTime.
			swimSpeed = fishData.swimSpeed * BY_GoldenMinerData.CHANGE_SCALE;
			dragSpeedScale = fishData.dragSpeedScale;
			markBodyScale = fishData.markBodyScale;
			fishDebrisOdds = fishData.fishDebrisOdds;
			fishDebrisAmount = fishData.fishDebrisAmount;
			fishDebrisNum = fishData.fishDebrisNum;
			// collisionSize needs at least two entries: width, then height.
			CollisionWidth = fishData.collisionSize[0];
			CollisionHeight = fishData.collisionSize[1];
			// First tries the aquarium prefab named by the fish type, then falls back to the path
			// from GetKey.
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
			GameObject fishBody = UnityEngine.Object.Instantiate(fishSource) as GameObject;
			if (fishBody == null)
			{
				Debug.LogError("BY_MinerFishBase 克隆模型失败，路径=" + m_key);
				return false;
			}
			// Every model is turned 270 degrees about y and scaled uniformly by bodyScale before
			// it is used.
			fishBody.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
			fishBody.transform.localScale = Vector3.one * fishData.bodyScale;
			fishBody.SetActive(true);
			m_pFishBodyInfo = fishBody;
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerFishBase 获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
				return false;
			}
			InitOther();
			return true;
		}
		/// <summary>
		/// Works like the other overload, except that the start position and layer come from
		/// fishPointData, and markBodyScale and the debris fields are not copied.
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
				float x = -(600f + BY_GoldenMinerData.borderDistance * (BY_GlobalData.w_Screen / 1200f));
				startPos_2D = new Vector3(x, startPos_2D.y, 0f);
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
			GameObject fishBody = UnityEngine.Object.Instantiate(fishSource) as GameObject;
			if (fishBody == null)
			{
				Debug.LogError("BY_MinerFishBase 克隆模型失败，路径=" + m_key);
				return false;
			}
			fishBody.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
			fishBody.transform.localScale = Vector3.one * fishData.bodyScale;
			fishBody.SetActive(true);
			m_pFishBodyInfo = fishBody;
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerFishBase 获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
				return false;
			}
			InitOther();
			return true;
		}
		/// <summary>
		/// Finishes setup once the model exists: it hides the freeze, slow and special effects and
		/// records the freeze effect under FREEZE_FISH_STATUS for later toggling.
		/// </summary>
		private void InitOther()
		{
			Transform bone = null;
			bone = TransforUtil.GetBone("eff_fish_bingdong", m_pFishBodyInfo.transform);
			if (bone != null)
			{
				bone.gameObject.SetActive(false);
				m_dicSpeStatus[BY_GameGlobalParam.FishSpeStatus.FREEZE_FISH_STATUS] = bone.gameObject;
			}
			bone = TransforUtil.GetBone("eff_jiansu", m_pFishBodyInfo.transform);
			if (bone != null)
			{
				eff_jiansu = bone.gameObject;
				eff_jiansu.SetActive(false);
			}
			Transform effSpecial = m_pFishBodyInfo.transform.FindChild("eff_special");
			if (effSpecial != null)
			{
				effSpecial.gameObject.SetActive(false);
			}
			m_lisCollisionPoint.Clear();
			m_lisCollsion3dPoint.Clear();
			Transform pointBone = null;
			// The search stops at the first missing name, so bones Point0, Point1 and Point3 give
			// only two collision points.
			for (int i = 0; i < 10; i++)
			{
				pointBone = TransforUtil.GetBone("Point" + i, m_pFishBodyInfo.transform);
				if (pointBone == null)
				{
					break;
				}
				m_lisCollsion3dPoint.Add(pointBone);
			}
			bone = TransforUtil.GetBone("autofire", m_pFishBodyInfo.transform);
			if (bone == null)
			{
				// With no autofire bone, an anchor is created at the origin of Point0's parent,
				// which relies on at least one collision point being found.
				m_pAutoFirePos = new GameObject("autofire");
				m_pAutoFirePos.transform.parent = m_lisCollsion3dPoint[0].parent;
				m_pAutoFirePos.transform.localPosition = Vector3.zero;
			}
			else
			{
				m_pAutoFirePos = bone.gameObject;
			}
			bone = TransforUtil.GetBone("realyAutofire", m_pFishBodyInfo.transform);
			if (bone == null)
			{
				m_pRealyAutoFirePos = new GameObject("realyAutofire");
				m_pRealyAutoFirePos.transform.parent = m_pAutoFirePos.transform.parent;
				// The fallback realyAutofire anchor sits 0.2 further along local z than autofire.
				m_pRealyAutoFirePos.transform.localPosition = m_pAutoFirePos.transform.localPosition + new Vector3(0f, 0f, 0.2f);
			}
			else
			{
				m_pRealyAutoFirePos = bone.gameObject;
			}
			InitShader();
			InitAnim();
			// Reference time for the delayLoadTime wait in UpdateDelay.
			enterTime = Time.time;
		}
		/// <summary>
		/// With init true, places the fish at v3_InitPos and aims it at locusPosition[0]. With init
		/// false, it keeps the position and picks the target from the facing: y = 90 with Left, or
		/// any other y with Right, selects point 1; the other two cases select point 0.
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
				v3_NextPos = locusPosition[index_Position];
				m_pFishBodyInfo.transform.LookAt(v3_NextPos);
			}
		}
		/// <summary>
		/// Per-frame update; each branch below handles one status.
		/// </summary>
		public virtual void UpdateDelay()
		{
			// A delayed fish stays parked until Time.time - enterTime reaches the delay. The delay
			// is then zeroed, so the first ResetPosition(true) happens only once.
			if (delayLoadTime > 0f)
			{
				if (Time.time - enterTime < delayLoadTime)
				{
					return;
				}
				delayLoadTime = 0f;
				ResetPosition(true);
			}
			// Movement and collision refresh happen only for normal fish while the game is in
			// GAME_INGAME or GAME_REDAYGO. Frozen, stopped and caught fish do nothing here.
			if ((m_fishStatus == TYPE_MinerFishStatus.TYPE_Normal_STATUS && (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME || BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_REDAYGO)))
			{
				ComputeCollisionPoint();
                // Obstacle fish keep their collision points current but never move.
                if (fishBreed != TYPE_MinerFishBreed.TYPE_ObstacleFish && locusPosition != null)
				{
					moveFish();
				}
			}
			else if (m_fishStatus == TYPE_MinerFishStatus.TYPE_Death_STATUS)
			{
				// The star animation plays once, at least 0.2 s after HandDeathStatus stamped
				// playStarTime, and the stamp is then cleared. Its screen target depends on the
				// game model and the hook's posIndex; in double mode, special obstacles play none.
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
				// Shrinks by scaleValue every frame. For example, a starting scale of 1.2 gives
				// 0.04 per frame, so the fish loses 40% of its scale over 12 frames.
				float newScale = m_pFishBodyInfo.transform.localScale.x - scaleValue;
				m_pFishBodyInfo.transform.localScale = Vector3.one * newScale;
				float distance = Vector3.Distance(m_pFishBodyInfo.transform.position,finalPosition);
				// Because moveSpeed is a sixteenth of the starting distance, the fish arrives in
				// about 16 frames however far away it was.
				if (distance > moveSpeed)
				{
					Vector3 moveDir = finalPosition - m_pFishBodyInfo.transform.position;
					moveDir.Normalize();
					Vector3 step = moveDir * moveSpeed;
					m_pFishBodyInfo.transform.position = m_pFishBodyInfo.transform.position + step;
				}
				else
				{
					// On arrival the fish goes to the game. In Multi mode a common fish also
					// reports its type and count to AppearFishRule, and the cast needs it to be a
					// BY_MinerCommonFish.
					BY_MinerGame.GetInstance().HandleCaughtFish(this, catchFishHook);
					if (fishBreed == TYPE_MinerFishBreed.TYPE_CommonFish && BY_MinerGame.GetInstance().GetGameModel() == BY_MinerGame.MinerGameModel.MODEL_Multi)
					{
						var commonFish = (BY_MinerCommonFish)this;
						BY_MinerGame.GetInstance().fishManage.AppearFishRule(m_iFishType, commonFish.fishNum);
					}
					return;
				}
				// The z angle runs 352, 344, … and is clamped at 240 after 15 frames.
				float zAngle = 360f - rotateion;
				if (zAngle <= 240f)
				{
					zAngle = 240f;
				}
				m_pFishBodyInfo.transform.localRotation = UnityEngine.Quaternion.Euler(m_pFishBodyInfo.transform.localRotation.x, m_pFishBodyInfo.transform.localRotation.y, zAngle);
				rotateion += 8f;
			}
			else if (m_fishStatus == TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS && Time.time - dieTime > 0f)
			{
				BY_MinerGame.GetInstance().HandleCaughtFish(this, catchFishHook);
				return;
			}
		}
		/// <summary>
		/// Bumps a statistics counter by breed, then sets up the fly-off read by the death branch
		/// of UpdateDelay. An obstacle breed is cast to BY_MinerObstacleFish, and a live
		/// treasure-box prop adds one more count.
		/// </summary>
		public void HandDeathStatus(Vector3 pos, BY_HookBase hookBase)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Death_STATUS;
			finalPosition = pos;
			catchFishHook = hookBase;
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
			scaleValue = (m_pFishBodyInfo.transform.localScale.x - m_pFishBodyInfo.transform.localScale.x * 0.6f) / 12f;
			finalValue = m_pFishBodyInfo.transform.localScale.x * 0.4f;
			startTime2 = Time.time;
			// The step is a sixteenth of the starting distance: 320 units away gives 20 units per
			// frame.
			moveSpeed = Vector3.Distance(m_pFishBodyInfo.transform.position, finalPosition) / 16f;
			playStarTime = Time.time;
			// Emptying both lists leaves ComputeCollisionPoint nothing to project once the fish is
			// dying.
			m_lisCollsion3dPoint.Clear();
			m_lisCollisionPoint.Clear();
		}
		/// <summary>
		/// Obstacles are handed to the game at once. Any other fish plays action 1 and fades out
		/// over twice that clip's length (the plain length for type 29), and dieTime marks the end
		/// of the fade.
		/// </summary>
		public void HandExplodeDeath()
		{
			if (fishBreed == TYPE_MinerFishBreed.TYPE_ObstacleFish)
			{
				BY_MinerGame.GetInstance().HandleCaughtFish(this, catchFishHook);
				return;
			}
			m_fishStatus = TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS;
			m_iCurDeadTime = 0;
			BY_MinerFishManage.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[1]);
			float animTime = BY_MinerFishManage.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[1]) * 2f;
			var fishFadeOut = m_pFishBodyInfo.AddComponent<FishFadeOut>();
			fishFadeOut.render = m_fishRender;
			fishFadeOut.sharedMat_Init = m_orginMaterial;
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
		/// <summary>
		/// Steps toward v3_NextPos at swimSpeed per second. When less than one step remains, it
		/// moves to the next locus point, looping back to the first, turns to face it and counts a
		/// screen-edge crossing.
		/// </summary>
		protected virtual void moveFish()
		{
			float distance = Vector3.Distance(m_pFishBodyInfo.transform.position,v3_NextPos);
			if (distance > Time.deltaTime * swimSpeed)
			{
				Vector3 moveDir = v3_NextPos - m_pFishBodyInfo.transform.position;
				moveDir.Normalize();
				Vector3 step = moveDir * Time.deltaTime * swimSpeed;
				m_pFishBodyInfo.transform.position = m_pFishBodyInfo.transform.position + step;
			}
			else
			{
				index_Position += 1;
				if (index_Position < locusPosition.Length)
				{
					v3_NextPos = locusPosition[index_Position];
				}
				else
				{
					index_Position = 0;
					v3_NextPos = locusPosition[index_Position];
				}
				m_pFishBodyInfo.transform.LookAt(v3_NextPos);
				Vector3 screenPos = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
				// 1200 * (w_Screen / 1200) is just w_Screen, so this tests for the fish being at
				// or past the right edge.
				if (screenPos.x >= 1200f * (BY_GlobalData.w_Screen / 1200f))
				{
					BY_MinerParamRecord.CreateInstance().DicAddCount("28", 1);
				}
				else if (screenPos.x <= 0f)
				{
					BY_MinerParamRecord.CreateInstance().DicAddCount("25", 1);
				}
			}
		}
		/// <summary>
		/// Projects each 3D collision bone to integer screen coordinates. The first call after the
		/// list is cleared builds it, and later calls update it in place by index, so both lists
		/// must stay the same length.
		/// </summary>
		public override void ComputeCollisionPoint()
		{
			bool isFirstBuild = m_lisCollisionPoint.Count == 0;
			for (int i = 0; i < m_lisCollsion3dPoint.Count; i++)
			{
				Vector3 screenPoint = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(m_lisCollsion3dPoint[i].position);
				if (isFirstBuild)
				{
					m_lisCollisionPoint.Add(new CollisionPoint((int)screenPoint.x, (int)screenPoint.y));
				}
				else
				{
					m_lisCollisionPoint[i].x = (int)screenPoint.x;
					m_lisCollisionPoint[i].y = (int)screenPoint.y;
				}
			}
		}
		/// <summary>
		/// Caught and dying fish stay as they are; any other status, stop included, returns to
		/// normal and replays action 0.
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
		/// <summary>
		/// Stopping the animation and setting the freeze status also halts movement, since
		/// UpdateDelay moves only normal fish.
		/// </summary>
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
		/// <summary>
		/// After this m_pFishBodyInfo is null, so UpdateDelay and the other handlers must not run
		/// on this fish again.
		/// </summary>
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
				// The Animation comes from the child named after the numeric fish type.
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
		/// Returns false only for an obstacle carrying a meet-use torpedo prop whose effect is set;
		/// every other fish can be dragged.
		/// </summary>
		public bool MovePositionByHook()
		{
			if (fishBreed == TYPE_MinerFishBreed.TYPE_ObstacleFish)
			{
				var obstacleFish = (BY_MinerObstacleFish)this;
				BY_MinerPropGoods propGoods = obstacleFish.propGoods;
				if (propGoods != null && propGoods.m_UseType == BY_MinerPropGoods.PropUseType.USETYPE_MEETUSE && propGoods.m_GoodsEffect != null && propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_TORPEDO)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Finds the horizontal span at v3Pos.y between the nearest blocking obstacles. An obstacle
		/// blocks if its vertical band overlaps this fish's band of ±CollisionHeight. For example,
		/// with posX 0, an obstacle at x -300 with width 50, obstacleDistance 20 and own width 40,
		/// the left end is -190. With nothing blocking, the ends default to ±(600 +
		/// borderDistance). Both points are scaled by CHANGE_SCALE and returned start-first for the
		/// fish's direction.
		/// </summary>
		public virtual Vector3[] FindLocusPoint(BY_MinerFishBase[] obstacleFishArr, Vector3 v3Pos)
		{
			float[] leftValues = null;
			float[] rightValues = null;
			float posY = v3Pos.y;
			float posX = v3Pos.x;
			float topY = posY + CollisionHeight;
			float bottomY = posY - CollisionHeight;
			if (obstacleFishArr != null)
			{
				for (int i = 0; i < obstacleFishArr.Length; i++)
				{
					BY_MinerFishBase obstacleFish = obstacleFishArr[i];
					if (obstacleFish != null)
					{
						Vector3 startPos_2D = obstacleFish.startPos_2D;
						// Overlap holds when this fish's top or bottom lies inside the obstacle's
						// band, or when this band spans either edge of the obstacle's band.
						if ((topY >= startPos_2D.y - (float)obstacleFish.CollisionHeight && topY <= startPos_2D.y + (float)obstacleFish.CollisionHeight) || (bottomY >= startPos_2D.y - (float)obstacleFish.CollisionHeight && bottomY <= startPos_2D.y + (float)obstacleFish.CollisionHeight) || (topY >= startPos_2D.y + (float)obstacleFish.CollisionHeight && bottomY <= startPos_2D.y + (float)obstacleFish.CollisionHeight) || (topY >= startPos_2D.y - (float)obstacleFish.CollisionHeight && bottomY <= startPos_2D.y - (float)obstacleFish.CollisionHeight))
						{
							if (posX >= startPos_2D.x)
							{
								float leftBound = startPos_2D.x + (float)obstacleFish.CollisionWidth + BY_GoldenMinerData.obstacleDistance + (float)CollisionWidth;
								// Of the obstacles at or left of posX, the one that pushes the
								// bound furthest right wins.
								if (leftValues == null || leftValues[0] < leftBound)
								{
									leftValues = new float[]
								{
									leftBound,
									posY,
									0f
								};
								}
							}
							else
							{
								float rightBound = startPos_2D.x - (float)obstacleFish.CollisionWidth - BY_GoldenMinerData.obstacleDistance - (float)CollisionWidth;
								// Of the obstacles right of posX, the one that pushes the bound
								// furthest left wins.
								if (rightValues == null || rightValues[0] > rightBound)
								{
									rightValues = new float[]
								{
									rightBound,
									posY,
									0f
								};
								}
							}
						}
					}
				}
			}
			if (rightValues == null)
			{
				float rightBound = 600f + BY_GoldenMinerData.borderDistance;
				rightValues = new float[]
				{
					rightBound,
					posY,
					0f
				};
			}
			if (leftValues == null)
			{
				float leftBound = -(600f + BY_GoldenMinerData.borderDistance);
				leftValues = new float[]
				{
					leftBound,
					posY,
					0f
				};
			}
			Vector3 leftPoint = new Vector3(leftValues[0], leftValues[1]);
			Vector3 rightPoint = new Vector3(rightValues[0], rightValues[1]);
			if (direction == TYPE_Direction.TYPE_Left)
			{
				return new Vector3[]
				{
					leftPoint * BY_GoldenMinerData.CHANGE_SCALE,
					rightPoint * BY_GoldenMinerData.CHANGE_SCALE
				};
			}
			return new Vector3[]
			{
				rightPoint * BY_GoldenMinerData.CHANGE_SCALE,
				leftPoint * BY_GoldenMinerData.CHANGE_SCALE
			};
		}
	}
}

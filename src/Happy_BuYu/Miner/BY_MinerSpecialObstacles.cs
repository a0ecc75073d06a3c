/*
 * Builds a special obstacle for the double mode that carries prop goods from the row's propNum
 * and, once a start time passes, blinks by oscillating its material alpha. SetObstacleFishData
 * loads the prefab, positions it from a fish point row, attaches an effect prefab and sets alpha
 * to 1. UpdateDelay is called repeatedly and, after the start time, steps a blend factor between 0
 * and 1; Sample maps that factor onto alpha.
 */
using UnityEngine;
using Sdk;
using PokerCommon.Util;

namespace Happy_BuYu.Miner
{
	public class BY_MinerSpecialObstacles : BY_MinerFishBase
	{

		private const string TAG = "BY_MinerSpecialObstacles ";
		public BY_MinerPropGoods propGoods;
		private float mFactor;
		private long mStartTime;
		private long delay = 0;
		private bool PlayForward = true;
		public BY_MinerSpecialObstacles()
		{
			
		}

		public bool SetObstacleFishData(MinerDoubleSpecialObstaclesData obstacleData, MinerDoubleFishPointData fishPointData)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			fishBreed = TYPE_MinerFishBreed.TYPE_SpecialObstacles;

			m_iFishType = obstacleData.modelNum;
			m_key = GetKey(obstacleData.modelNum);
			fishNum = obstacleData.num;
			score = 0;

			CollisionWidth = obstacleData.collisionSize[0];
			CollisionHeight = obstacleData.collisionSize[1];
			dragSpeedScale = obstacleData.dragSpeedScale;

			m_pFishBodyInfo = Sdk.Tools.makeInstance(m_key);
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerSpecialObstacles 资源中没有此模型，路径=" + m_key);
				return false;
			}

			propGoods = new BY_MinerPropGoods(obstacleData.propNum);

			// The start time lies 3 before buffDisappearTime. That remainder is scaled by 1000 and
			// added to the current Sdk.Tools.GetTime_Local value. Example: a buffDisappearTime of
			// 10 gives a delay of 7000.
			delay = (long)((BY_MinerDoubleData.buffDisappearTime - 3f) * 1000f);
			mStartTime = Sdk.Tools.GetTime_Local() + delay;

			Sdk.Tools.setLayerRecursively(m_pFishBodyInfo, 10);
            swimLayer = (byte)fishPointData.hierarchy;
            v3_InitPos = fishPointData.v3_startPos;

            startPos_2D = fishPointData.StartPos_2D;
            m_pFishBodyInfo.transform.position = fishPointData.v3_startPos;
            m_pFishBodyInfo.transform.localScale = Vector3.one * obstacleData.bodyScale;

            GameObject objBiaoda = PokerCommon.Util.AssetUtil.GetAsset(0, "SGamePrefab/Aquarium/effect/eff_fish_biaoda") as GameObject;
            objBiaoda.transform.parent = m_pFishBodyInfo.transform;
            // Keeps the effect at the body's x, 0.01 above its y, with a fixed z of -0.37.
            objBiaoda.transform.position = Sdk.Tools.GetVector3(m_pFishBodyInfo.transform.position.x, 0.01f + m_pFishBodyInfo.transform.position.y, -0.37f);
            objBiaoda.SetActive(true);

            InitOther(obstacleData.modelNum);
            // Alpha stays at full opacity until blinking begins. The material is set here only
            // after InitOther has run InitShader.
            m_orginMaterial.SetFloat("_Alpha", 1.0f);
            return true;
		}


		/// <summary>
		/// Unlike the obstacle fish version, this looks for the Animation only on the child named
		/// after the number and then at number/number, never on the root.
		/// </summary>
		void InitOther(int obstacleNum)
		{
			m_lisCollisionPoint.Clear();
			m_lisCollsion3dPoint.Clear();
			Transform tf_breath = null;
			for (int i = 0; i < 10; i++)
			{
				tf_breath = PokerUtil.TransforUtil.GetBone("Point" + i, m_pFishBodyInfo.transform);
				if (tf_breath == null)
					break;
				m_lisCollsion3dPoint.Add(tf_breath);
			}

			if (m_pAnimation == null)
				m_pAnimation = m_pFishBodyInfo.transform.FindChild(obstacleNum.ToString() + "").GetComponent<Animation>();
			if (m_pAnimation == null)
				m_pAnimation = m_pFishBodyInfo.transform.FindChild(obstacleNum + "/" + obstacleNum).GetComponent<Animation>();
			InitShader();
		}

		public override void UpdateDelay()
		{
            long iTime = Sdk.Tools.GetTime_Local();
            base.UpdateDelay();
            // Nothing happens before mStartTime, or when mStartTime is 0 or below.
            if (iTime < mStartTime || mStartTime <= 0)
			{
				return;
			}
			// mFactor climbs by 0.05 per call until it reaches 1, then falls until it reaches 0,
			// so one full blink takes about 40 calls.
			if (PlayForward == false)
			{
                mFactor -= 0.05f;
				if (mFactor <= 0)
				{
					PlayForward = true;
				}
			}
			else
			{
                mFactor += 0.05f;
				if (mFactor >= 1f)
				{
					PlayForward = false;
				}
			}

			Sample(mFactor, false);
		}

		/// <summary>
		/// Mathf.Lerp clamps the factor, so alpha stays between 1 at factor 0 and 0.3 at factor 1.
		/// For example, a factor of 0.5 gives 0.65.
		/// </summary>
		public void Sample(float factor, bool isFinished)
		{
			float clampValue = Mathf.Clamp01(factor);
			m_orginMaterial.SetFloat("_Alpha", Mathf.Lerp(1f, 0.3f, factor));
		}

		protected string GetKey(int modelNum)
		{
            return "BY/GoldenMiner/pref/Props/" + modelNum;
        }

	}

}

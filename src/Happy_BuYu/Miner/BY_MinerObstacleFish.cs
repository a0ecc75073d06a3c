/*
 * Builds an obstacle in the miner scene from one of two table row types and pauses or resumes its
 * idle motion for freeze. Each SetObstacleFishData overload copies the row's ids, score and
 * collision size, instantiates the prefab at GetKey's path, makes its prop goods from the row
 * number, then places and scales the body. It ends with InitOther, which finds the collision
 * points, Animation and tweens. HandleAddFreezeStatus stops the animation and tweens and
 * HandleRemoveFreezeStatus restarts them; neither does anything once the obstacle is caught or
 * dead.
 */
using System;
using UnityEngine;
using PokerCommon.Util;
using Sdk;
using PokerUtil;

namespace Happy_BuYu.Miner
{
	public class BY_MinerObstacleFish : BY_MinerFishBase
	{

		private const string TAG = "BY_MinerObstacleFishBase ";

		/// <summary>
		/// Built from the obstacle row's num; it keeps default values when that number is not in
		/// the prop table.
		/// </summary>
		public BY_MinerPropGoods propGoods;
        /// <summary>
        /// Motion tweens found by InitOther; either may be null when the prefab has none.
        /// </summary>
        TweenRotation tweenRotation;
        TweenPosition tweenPosition;

        public BY_MinerObstacleFish()
		{
		}


		/// <summary>
		/// Returns false when the prefab is not found, leaving the body null; the fields set before
		/// that point keep their new values. Here fishNum comes from the row's index, while the
		/// other overload uses serialNumber and also sets swimLayer.
		/// </summary>
		public bool SetObstacleFishData(MinerObstacleData obstacleData)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			fishBreed = TYPE_MinerFishBreed.TYPE_ObstacleFish;

			m_iFishType = obstacleData.num;
			fishNum = obstacleData.index;
			m_key = GetKey(obstacleData.modelNum);
			score = obstacleData.score;

			CollisionWidth = obstacleData.collisionSize[0];
			CollisionHeight = obstacleData.collisionSize[1];
			dragSpeedScale = obstacleData.dragSpeedScale;

			m_pFishBodyInfo = Sdk.Tools.makeInstance(m_key);
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerObstacleFishBase 资源中没有此模型，路径=" + m_key);
				return false;
			}

			// Model 982 gets a random start angle from 1 to 359 degrees and still turns one full
			// circle. For example, a start of 90 tweens from 90 to 450 around Y.
			if (obstacleData.modelNum == 982)
			{
				TweenRotation tween = m_pFishBodyInfo.GetComponent<TweenRotation>();
				if (tween != null)
				{
					int startAngle = UnityEngine.Random.Range(1, 360);
					tween.from = Sdk.Tools.GetVector3(0, startAngle, 0);
					tween.to = Sdk.Tools.GetVector3(0, 360 + startAngle, 0);
				}
			}

			propGoods = new BY_MinerPropGoods(obstacleData.num);

			// Puts the whole model hierarchy on layer 10.
			Sdk.Tools.setLayerRecursively(m_pFishBodyInfo, 10);
            v3_InitPos = obstacleData.v3_startPos;

            startPos_2D = obstacleData.StartPos_2D;

            m_pFishBodyInfo.transform.position = obstacleData.v3_startPos;
            m_pFishBodyInfo.transform.localScale = Vector3.one * obstacleData.bodyScale;

            InitOther(obstacleData.modelNum);
			return true;
		}


		/// <summary>
		/// Same steps as the other overload, for the double-mode obstacle row.
		/// </summary>
		public bool SetObstacleFishData(MinerDoubleObstacleData obstacleData)
		{
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;
			fishBreed = TYPE_MinerFishBreed.TYPE_ObstacleFish;

			m_iFishType = obstacleData.num;
			fishNum = obstacleData.serialNumber;
			m_key = GetKey(obstacleData.modelNum);
			score = obstacleData.score;

			CollisionWidth = obstacleData.collisionSize[0];
			CollisionHeight = obstacleData.collisionSize[1];
			dragSpeedScale = obstacleData.dragSpeedScale;
			swimLayer = obstacleData.swimLayer;

			m_pFishBodyInfo = Sdk.Tools.makeInstance(m_key);
			if (m_pFishBodyInfo == null)
			{
				Debug.LogError("BY_MinerObstacleFishBase 资源中没有此模型，路径=" + m_key);
				return false;
			}

			if (obstacleData.modelNum == 982)
			{
				TweenRotation tween = m_pFishBodyInfo.GetComponent<TweenRotation>();
				if (tween != null)
				{
					int startAngle = UnityEngine.Random.Range(1, 360);
					tween.from = Sdk.Tools.GetVector3(0, startAngle, 0);
					tween.to = Sdk.Tools.GetVector3(0, 360 + startAngle, 0);
				}
			}

			propGoods = new BY_MinerPropGoods(obstacleData.num);
            Sdk.Tools.setLayerRecursively(m_pFishBodyInfo, 10);

            v3_InitPos = obstacleData.v3_startPos;

            startPos_2D = obstacleData.StartPos_2D;
            m_pFishBodyInfo.transform.position = obstacleData.v3_startPos;

            m_pFishBodyInfo.transform.localScale = Vector3.one * obstacleData.bodyScale;

            InitOther(obstacleData.modelNum);
            return true;
		}


        /// <summary>
        /// Must run after m_pFishBodyInfo exists. Collects child bones named Point0, Point1 and so
        /// on in order, stopping at the first gap, so at most ten points are kept and a missing
        /// Point1 drops Point2 onward.
        /// </summary>
        void InitOther(int obstacleNum)
        {
            m_lisCollisionPoint.Clear();
            m_lisCollsion3dPoint.Clear();
            Transform tf_breath = null;
            for (int i = 0; i < 10; i++)
            {
                tf_breath = TransforUtil.GetBone("Point" + i, m_pFishBodyInfo.transform);
                if (tf_breath == null)
                    break;
                m_lisCollsion3dPoint.Add(tf_breath);
            }

            // Looks for the Animation on the root first, then on a child named after the number,
            // then at the nested path number/number. An Animation that is already set is kept.
            if (m_pAnimation == null)
                m_pAnimation = m_pFishBodyInfo.transform.GetComponent<Animation>();
            if (m_pAnimation == null && m_pFishBodyInfo.transform.FindChild(obstacleNum.ToString() + "") != null)
                m_pAnimation = m_pFishBodyInfo.transform.FindChild(obstacleNum.ToString() + "").GetComponent<Animation>();
            if (m_pAnimation == null && m_pFishBodyInfo.transform.FindChild(obstacleNum + "/" + obstacleNum) != null)
                m_pAnimation = m_pFishBodyInfo.transform.FindChild(obstacleNum + "/" + obstacleNum).GetComponent<Animation>();

            // The root is searched for tweens only while no rotation tween is set. Any tween still
            // missing is then looked for on the child named after the number.
            if (tweenRotation == null)
            {
                tweenRotation = m_pFishBodyInfo.transform.GetComponent<TweenRotation>();
                tweenPosition = m_pFishBodyInfo.transform.GetComponent<TweenPosition>();
            }
            
            if (tweenRotation == null && m_pFishBodyInfo.transform.FindChild(obstacleNum + "") != null)
			{
                tweenRotation = m_pFishBodyInfo.transform.FindChild(obstacleNum + "").GetComponent<TweenRotation>();
			}
            if (tweenPosition == null && m_pFishBodyInfo.transform.FindChild(obstacleNum + "") != null)
            {
                tweenPosition = m_pFishBodyInfo.transform.FindChild(obstacleNum + "").GetComponent<TweenPosition>();
            }
            
        }

		/// <summary>
		/// Caught or dead obstacles keep their state. Otherwise the status returns to normal, the
		/// animation and both tweens are re-enabled, and the tweens are played forward.
		/// </summary>
		public override void HandleRemoveFreezeStatus()
		{
            if (m_fishStatus == TYPE_MinerFishStatus.TYPE_Caught_STATUS || m_fishStatus == TYPE_MinerFishStatus.TYPE_Death_STATUS)
            {
                return;
            }
            m_fishStatus = TYPE_MinerFishStatus.TYPE_Normal_STATUS;

			if (this.m_pAnimation != null)
			{
				this.m_pAnimation.enabled = true;
			}
			if (this.tweenRotation != null)
			{
				this.tweenRotation.enabled = true;
				tweenRotation.PlayForward();
			}
            if (this.tweenPosition != null)
            {
                this.tweenPosition.enabled = true;
                tweenPosition.PlayForward();
            }
		}


		/// <summary>
		/// Caught or dead obstacles are left alone. The status becomes freeze only after the
		/// animation and tweens are disabled.
		/// </summary>
		public override void HandleAddFreezeStatus()
		{
            if (m_fishStatus == TYPE_MinerFishStatus.TYPE_Caught_STATUS || m_fishStatus == TYPE_MinerFishStatus.TYPE_Death_STATUS)
            {
                return;
            }
            if (this.m_pAnimation != null)
			{
				this.m_pAnimation.enabled = false;
			}
			if (this.tweenRotation != null)
			{
				this.tweenRotation.enabled = false;
			}
            if (this.tweenPosition != null)
            {
                this.tweenPosition.enabled = false;
            }
			m_fishStatus = TYPE_MinerFishStatus.TYPE_Freeze_STATUS;
		}

		/// <summary>
		/// Resource path of the prefab for a model number, passed to Sdk.Tools.makeInstance.
		/// </summary>
		protected string GetKey(int modelNum)
		{
            return "BY/GoldenMiner/pref/Props/" + modelNum;
		}
	}

}

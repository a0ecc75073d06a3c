/*
 * Reuses the base double-mode setup, then marks the fish as the special breed. Its movement is
 * one-way rather than a loop: each frame it steps toward v3_NextPos at swimSpeed units per second,
 * and once it is within one frame's step it stops instead of moving on to the next locus point.
 */
using System;
using Sdk;
using PokerCommon.Util;

using UnityEngine;
using Happy_BuYu.Game;
namespace Happy_BuYu.Miner 
{
    public class BY_MinerDoubleSpecialFish : BY_MinerFishBase 
    {
        private const string TAG = "BY_MinerDoubleSpecialFish ";
        public BY_MinerDoubleSpecialFish()
        {
        }

        public override bool SetFishData(MinerDoubleFishData fishData, MinerDoubleFishPointData fishPointData)
        {
            base.SetFishData(fishData, fishPointData);
            fishBreed = TYPE_MinerFishBreed.TYPE_SpecialFish;
            return true;
        }

        protected override void moveFish()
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
                // The base UpdateDelay calls moveFish only for fish in the normal status, so after
                // this switch the fish stays where it is until its status changes.
                m_fishStatus = TYPE_MinerFishStatus.TYPE_Stop_STATUE;
            }
        }
    }
}

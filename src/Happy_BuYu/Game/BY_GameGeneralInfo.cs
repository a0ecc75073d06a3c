/*
 * Plain packet classes carried through BY_GameContain's queues for fish, shots, nets, fish shots,
 * props and support effects. Every class except the support packet has a Rest method, which the
 * container's GetIdle methods call when a packet is handed out for reuse, putting fields back to
 * their defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class FishGeneralInfo
	{
		public int iFishType;
		public bool bBigFish;
		public int iMainID;
		public int iSubID;
		public int iTrackID;
		public float iXMov;
		public float iYMov;
		public float iZMov;
		public int iNowFrameIndex;
		public bool bCycle;
		public bool bGroupSubFish;
		public int motherMainID;

		public FishGeneralInfo()
		{
		}

		/// <summary>
		/// Zeroes every field, so a reused fish packet carries nothing over from its last use.
		/// </summary>
		public void Rest()
		{
			iFishType=0;
			bBigFish=false;
			iMainID=0;
			iSubID=0;
			iTrackID=0;
			iXMov=0.0f;
			iYMov=0.0f;
			iZMov=0.0f;
			iNowFrameIndex=0;
			bCycle=false;
			bGroupSubFish=false;
			motherMainID=0;
		}
	}//FishGeneralInfo 结束

	
	public class ShotGeneralInfo
	{
		public Vector3 position;
		public BY_GameGlobalParam.ShotClassType shotType;
		public int iShotID;
		public int iPos;
		public float fAngle;
		public UInt32 iBetValue;
		public int iVirtualPos;
		public int iPenetrateNum;
		public UInt32 uiExtraData;
		public int iShotLevel;
		public int iShotBodyType;

		public ShotGeneralInfo()
		{
		}

		/// <summary>
		/// Not all defaults are zero: iVirtualPos becomes -1, while iPenetrateNum and iShotLevel
		/// become 1. iShotBodyType is left as it was.
		/// </summary>
		public void Rest()
		{
			position = Vector3.zero;
			shotType = BY_GameGlobalParam.ShotClassType.SHOT_NORMAL;
			iShotID = 0;
		    iPos = 0;
			fAngle = 0.0f;
			iBetValue=0;
			iVirtualPos=-1;
			iPenetrateNum=1;
			uiExtraData=0;
			iShotLevel=1;
		}
	}//ShotGeneralInfo 结束

	
	public class NetGeneralInfo
	{
		public Vector3 position;
		public int iNetID;
		public BY_GameGlobalParam.NetClassType netType;
		public int iPos;
		public uint iBetValue;
		public int iShotLevel;
		public int iNetBodyType;
		/// <summary>
		/// Created once per packet and only emptied by Rest, so a pooled packet keeps the same list
		/// objects across uses. iNetBodyType is not touched by Rest.
		/// </summary>
		public List<int> lisFishMainId = new List<int>();
		public List<int> lisFishSubId = new List<int>();
		public List<int> lisFishType = new List<int>();

		public NetGeneralInfo()
		{
		}

		public void Rest()
		{
			position = Vector3.zero;
			iNetID=0;
			netType = BY_GameGlobalParam.NetClassType.NET_NORMAL;
		    iPos = 0;
			iBetValue=0;
			iShotLevel=1;
			lisFishMainId.Clear();
			lisFishSubId.Clear();
			lisFishType.Clear();
		}
	}//NetGeneralInfo 结束
		

	public class FishShotGeneralInfo
	{
		public int iShotID;
		public BY_GameGlobalParam.FishShotClassType iShotType;
		public int iFishType;
		public Vector3 position = new Vector3();
		public Vector3 targetPosition = new Vector3();
		public int iMainID;
		public int iSubID;
		public int iTarget;
		public bool bViolent;
		
		public FishShotGeneralInfo()
		{
		}

		/// <summary>
		/// position and targetPosition are left as they were, so a reused packet keeps its previous
		/// points until a caller sets them.
		/// </summary>
		public void Rest()
		{
			iShotID=0;
			iShotType = BY_GameGlobalParam.FishShotClassType.FISH_SHOT_NORMAL;
			iFishType=0;
			iMainID=0;
			iSubID=0;
			iTarget=0;
			bViolent=false;
		}
	}
	
	//道具通信包	
	public class PropGeneralInfo
	{
		public Vector3 position;
		public int iPos;
		public int iPropId;
		public int iPropNum;
		public int iShotId;			
		public int iClickId;
		public int iBetValue;
		/// <summary>
		/// Starts true here and returns to true after Rest, as does m_bIsDelayShow.
		/// </summary>
		public bool m_bDisplayGoldNum = true;
		public bool m_bFountain;		//是否是喷金币鱼的表现
		public int m_iExtraData;
		public int m_iGlodNumWithoutTax;
		public bool m_bIsDelayShow = true;//这个是喷金币是否要延迟播放
		public int iFishType;

		public PropGeneralInfo()
		{
		}

		/// <summary>
		/// m_iExtraData is the one field this leaves unchanged.
		/// </summary>
		public void Rest()
		{
			position = Vector3.zero;
			iPos = 0;
			iPropId  = 0;
			iPropNum = 0;
			iShotId  = 0;
			iClickId = 0;
			iBetValue = 0;
			m_bDisplayGoldNum = true;
			m_bFountain = false;
			m_iGlodNumWithoutTax = 0;
			m_bIsDelayShow = true;
			iFishType = 0;
		}
	}
	//辅助表现 通信包
	public class SupportGeneralInfo
	{
		public Vector3 position;
		public BY_GameGlobalParam.SupportClassType supportType;
		public int iPos;
		public int iPropId;
		public int iPower;

		/// <summary>
		/// With no Rest method, the fields keep whatever a caller last set.
		/// </summary>
		public SupportGeneralInfo()
		{
		}
	}
}//namespace Happy_BuYu.Game 结束

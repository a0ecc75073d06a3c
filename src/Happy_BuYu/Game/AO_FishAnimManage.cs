/*
 * Plays fish animations in two ways. Fish with an Animation component use Unity clips and an
 * AO_FishAnimation record. The others swap baked vertex and normal arrays, loaded by AddNewFishNum
 * per fish type, into their mesh on a fixed 20 ms clock, tracked by an AO_FishAnimInfo record.
 * Records are found by fish id, and released records sit in idle lists for reuse. Play_First must
 * come first for each fish, because Play, Stop and ChangeSpeed look up the record that Register
 * creates.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Happy_BuYu.Game;
using PokerCommon.Util;


namespace Happy_BuYu.Game
{
	public class AO_FishAnimManage : MonoBehaviour {
	
		const string TAG = "AO_FishAnimManage ";
	
		public static AO_FishAnimManage self;
	
		private long m_iLastTime;
	
		private List<AO_FishAnimInfo> m_lisFishAnimInfo=new List<AO_FishAnimInfo>();
	
		private List<AO_FishAnimInfo> m_lisIdleFishAnimInfo = new List<AO_FishAnimInfo>();
	
		private List<AO_FishAnimation> m_lisFishAnimation=new List<AO_FishAnimation>();
		private List<AO_FishAnimation> m_lisIdleFishAnimation = new List<AO_FishAnimation>();
	
		private int m_frameTime=20;//20毫秒刷新
	
		/// <summary>
		/// Shared per fish type and static, so Clear is what empties it between sessions.
		/// </summary>
		public static Dictionary<int,BY_FishAnimData> m_dicFishAnimData=new Dictionary<int,BY_FishAnimData>();
	
		void Awake(){
			self=this;
		}
	
		public static void AddNewFishNum(int fishNum)
		{
			AssetUtil.SetAsset(0, string.Empty, null);	
			// Each fish type loads once; a missing asset is skipped silently, and Play later logs
			// the missing data.
			if(m_dicFishAnimData.ContainsKey(fishNum)){
				return;
			}
			
			string filepath = "Game/fishAnimData/"+fishNum+"_anim";

			BY_FishAnimData originData=AssetUtil.GetAsset(0, filepath, true) as BY_FishAnimData;
			if(originData==null){
				return;
			}
			
			// An empty vertex list means the data is still compressed, so it is decompressed once
			// before caching.
			if(originData.verties.Count==0){
				originData.Decompression();
			}
			
			m_dicFishAnimData.Add(fishNum,originData);
		}
	
		//第一次依据鱼的fishtype注册
		public void Play_First(AO_Fish fish,string animName){
			// Render must run before Register, because RegisterCacheAnim copies fish.m_mesh, which
			// Render sets.
			Render(fish);
			Register(fish);
			Play(fish,animName);
		}
	
		public void Play(AO_Fish fish,string animName){
			if(animName==string.Empty){
				Debug.LogError(TAG+"animName is not null");
				return;
			}
			if(fish.anim!=null){//播放Animation
				if(null==(fish.anim[animName]))
				{
					Debug.LogError(TAG+"Play() 鱼"+fish.fishNum+"Animation中没有动作 "+animName);
					return;
				}
				AO_FishAnimation fanim=GetFishAnimation(fish);
				// Clip speed comes from the record, which starts at 0.5 unless ChangeSpeed set it.
				fish.anim[animName].speed=fanim.m_fSpeed;
				fanim.m_curAnimName=animName;
				fanim.m_bStop=false;
				fish.anim.Play(animName);
			}
			else{//播放网格动画
			    if(!m_dicFishAnimData.ContainsKey(fish.fishNum))
				{
					Debug.LogError(TAG+"鱼"+fish.fishNum+"的网格动画数据不存在");
					return;
				}
				if(!m_dicFishAnimData[fish.fishNum].animNames.Contains(animName))
				{
					Debug.LogError(TAG+"fishType:"+fish.fishNum+" "+animName+" is not exists");
					return;
				}
				AO_FishAnimInfo fanim=GetFishAnimInfo(fish);
				fanim.m_curAnimName=animName;
				fanim.m_curAnimIndex=0;
				fanim.m_iUpdateCount=0;
				fanim.m_bStop=false;
				fanim.m_curAnimNameIndex=m_dicFishAnimData[fish.fishNum].animNames.IndexOf(animName);
				// Uses the interval stored for this animation name, so a speed set earlier through
				// ChangeSpeed still applies after switching animations.
				fanim.m_curAnimInteral=fanim.m_lisAnimInteral[fanim.m_curAnimNameIndex];
			}
		}
	
		public void Stop(AO_Fish fish,bool bInit=false){
			if(fish.anim!=null){
				fish.anim.Stop();
				GetFishAnimation(fish).m_bStop=true;
			}
			else{
				AO_FishAnimInfo fanim=GetFishAnimInfo(fish);
				fanim.m_bStop=true;
				// bInit also clears the animation name, so UpdateAnim skips the fish until Play is
				// called again.
				if(bInit){
					fanim.m_curAnimIndex=0;
					fanim.m_curAnimInteral=1;
					fanim.m_curAnimName=string.Empty;
					fanim.m_iUpdateCount=0;
				}
			}
		}
	
		public void ChangeSpeed(AO_Fish fish,float speed){
			if(fish.anim!=null){
				AO_FishAnimation fanim=GetFishAnimation(fish);
				fanim.m_fSpeed=speed;
				if(fanim.m_curAnimName!=null && fanim.m_curAnimName!=string.Empty){
					fish.anim[fanim.m_curAnimName].speed=speed;
				}
			}
			else{
				AO_FishAnimInfo fanim=GetFishAnimInfo(fish);
				if(fanim!=null){
					// Sets every animation name of the type to the same speed through the per-name
					// overload.
					for(int i=0;i<fanim.m_lisAnimInteral.Count;i++){
						ChangeSpeed(fish,m_dicFishAnimData[fish.fishNum].animNames[i],speed);
					}
				}else{
					Debug.LogError(TAG+"鱼"+fish.fishNum+"的AnimInfo数据不存在");
				}
			}
		}
	
		public void ChangeSpeed(AO_Fish fish,string animName,float speed){
			// Speed zero leaves everything as it was.
			if(speed==0){
				return;
			}
			if(fish.anim!=null){
				GetFishAnimation(fish).m_fSpeed=speed;
				fish.anim[animName].speed=speed;
			}
			else{
				//鱼速度该变后动作切进度每帧调整的数量也需要发生变化
				float interval=1f/(float)speed;
				// Example: speed 0.25 gives interval 4, one mesh frame every 80 ms; speed 2 gives
				// 0.5, which is raised to 1, so mesh animations never go faster than one frame per
				// tick.
				if(interval<1){
					interval=1;
				}
				AO_FishAnimInfo fanim=GetFishAnimInfo(fish);
				int index=m_dicFishAnimData[fish.fishNum].animNames.IndexOf(animName);
				fanim.m_lisAnimInteral[index]=(int)interval;
				if(fanim.m_curAnimName==animName){
					fanim.m_curAnimInteral=(int)interval;
				}
			}
		}
	
		public void Register(AO_Fish fish){
			// A pooled fish comes here each time it is used again; it keeps the record it has.
			if(GetFishAnimInfo(fish)!=null||GetFishAnimation(fish)!=null){
				return;
			}
			if(fish.anim==null){
				RegisterCacheAnim(fish);
			}else{
				RegisterAnim(fish);
			}
		}
	
		public string GetCurAnimName(AO_Fish fish){
			if(fish.anim!=null){
				return GetFishAnimation(fish).m_curAnimName;
			}
			return GetFishAnimInfo(fish).m_curAnimName;
		}
	
		private void RegisterCacheAnim(AO_Fish fish){
			AO_FishAnimInfo animInfo=null;
			//先查看是否有缓存可以使用
			if(m_lisIdleFishAnimInfo.Count>0){
				animInfo=m_lisIdleFishAnimInfo[0];
				m_lisIdleFishAnimInfo.RemoveAt(0);
			}else{
				animInfo=new AO_FishAnimInfo();
			}
			animInfo.fish=fish;
			animInfo.m_curAnimIndex=0;
			animInfo.m_curAnimInteral=1;
			animInfo.m_curAnimName=string.Empty;
			animInfo.m_iUpdateCount=0;
			animInfo.m_mesh=fish.m_mesh;
			animInfo.m_bStop=true;
			// One interval per animation name, all starting at 1 (one mesh frame per tick).
			animInfo.m_lisAnimInteral.Clear();
			if(m_dicFishAnimData.ContainsKey(fish.fishNum))
			{
				for(int i=0;i<m_dicFishAnimData[fish.fishNum].animNames.Count;i++)
				{
					animInfo.m_lisAnimInteral.Add(1);
				}
				// The record is only registered and linked when mesh data for the type is loaded;
				// otherwise the fish has no record.
				fish.m_pAnimationInfo=animInfo;
				m_lisFishAnimInfo.Add(animInfo);
			}
			else{
				Debug.LogError(TAG+"鱼"+fish.fishNum+"的网格动作数据不存在");
			}
	    }
	
		private void RegisterAnim(AO_Fish fish){
			AO_FishAnimation fish_anim=null;
			//先查看是否有缓存可以使用
			if(m_lisIdleFishAnimation.Count>0){
				fish_anim=m_lisIdleFishAnimation[0];
				m_lisIdleFishAnimation.RemoveAt(0);
			}else{
				fish_anim=new AO_FishAnimation();
			}
			fish_anim.fish=fish;
			fish_anim.m_bStop=false;
			fish_anim.m_curAnimName=string.Empty;
			// Nothing removes a record on death here, and the clear helpers are private; Register
			// adds no second record for a reused fish, so lookups by id find this one.
			m_lisFishAnimation.Add(fish_anim);
		}
	
		private void ClearAnim(AO_Fish fish){
			for(int i=0;i<this.m_lisFishAnimation.Count;i++){
				if(this.m_lisFishAnimation[i].fish.id!=fish.id){
					continue;
				}
				fish.anim=null;
				this.m_lisIdleFishAnimation.Add(this.m_lisFishAnimation[i]);
				this.m_lisFishAnimation.RemoveAt(i);
				break;
			}
		}
	
		private void ClearAnimCache(AO_Fish fish){
			for(int i=0;i<this.m_lisFishAnimInfo.Count;i++){
				if(this.m_lisFishAnimInfo[i].fish.id!=fish.id){
					continue;
				}
				fish.anim=null;
				this.m_lisIdleFishAnimInfo.Add(this.m_lisFishAnimInfo[i]);
				this.m_lisFishAnimInfo.RemoveAt(i);
				break;
			}
	    }
	
		private AO_FishAnimInfo GetFishAnimInfo(AO_Fish fish){
			AO_FishAnimInfo animInfo=null;
			for(int i=0;i<m_lisFishAnimInfo.Count;i++){
				if(m_lisFishAnimInfo[i].fish.id==fish.id){
					animInfo=m_lisFishAnimInfo[i];
					break;
				}
			}
			return animInfo;
		}
	
		private AO_FishAnimation GetFishAnimation(AO_Fish fish){
			AO_FishAnimation anim=null;
			for(int i=0;i<m_lisFishAnimation.Count;i++){
				if(m_lisFishAnimation[i].fish.id==fish.id){
					anim=m_lisFishAnimation[i];
					break;
				}
			}
			return anim;
		}
	
		void Update(){
			if(AO_GameMain.self.IsPause())
			{
				return;
			}
			// Ticks divided by 10000 gives milliseconds.
			long now=System.DateTime.UtcNow.Ticks/10000;
			// If the clock went backwards, resynchronise and skip this frame.
			if(m_iLastTime>now){
				m_iLastTime=now;
				return;
			}
			//第一次计算需设置当前时间为最后时间
			if(m_iLastTime==0){
				m_iLastTime=now;
				return;
			}
			// Catches up in fixed steps: 65 ms elapsed gives three UpdateAnim calls, and the 5 ms
			// left over carries into the next frame. Pausing leaves m_iLastTime as it is, so the
			// first frame after a pause runs the steps missed during it.
			while(now-m_iLastTime>=m_frameTime){
				m_iLastTime+=m_frameTime;
				UpdateAnim();
			} 
		}
	
		private void UpdateAnim()
		{
			for(int n=0;n<m_lisFishAnimInfo.Count;n++){
				AO_FishAnimInfo animInfo=m_lisFishAnimInfo[n];
				if(animInfo.m_curAnimName==string.Empty){
					continue;
				}
				if(animInfo.m_bStop){
					continue;
				}
				animInfo.m_iUpdateCount+=1;//每次调用加1帧
				//针对不同的动画速度,每X秒调用一次Update
				if(animInfo.m_iUpdateCount%animInfo.m_curAnimInteral!=0){
					continue;
				}
				animInfo.m_curAnimIndex+=1;
				BY_FishAnimData animData=m_dicFishAnimData[animInfo.fish.fishNum];
				if(animInfo.m_curAnimNameIndex>=animData.verties.Count){
					Debug.LogError("AO_FishAnimManage 越界了,鱼 "+animInfo.fish.fishNum+" 的verties.Count="+animData.verties.Count+",m_curAnimNameIndex="+animInfo.m_curAnimNameIndex);
					continue;
				}
				// Past the last mesh frame, a looping animation wraps to 0; any other animation
				// stops on the frame it has already shown.
				bool isOutOfIndex=animInfo.m_curAnimIndex>animData.verties[animInfo.m_curAnimNameIndex].Count-1;
				if(isOutOfIndex
				   &&animData.wrapModes[animInfo.m_curAnimNameIndex]==WrapMode.Loop)
				{
					animInfo.m_curAnimIndex=0;
				}else if(isOutOfIndex
				   &&animData.wrapModes[animInfo.m_curAnimNameIndex]!=WrapMode.Loop)
				{//一次性播放
					animInfo.m_bStop=true;
					continue;
				}

				if(animData.verties!=null && animData.verties[animInfo.m_curAnimNameIndex]!=null)
				{
					if(animInfo.m_mesh != null&& animInfo.m_mesh.mesh != null)
					{
						animInfo.m_mesh.mesh.vertices = animData.verties[animInfo.m_curAnimNameIndex][animInfo.m_curAnimIndex];
						if(animData.normals != null)
						{
							// Normals are read at the same animation and frame indexes as the
							// vertices.
							animInfo.m_mesh.mesh.normals = animData.normals[animInfo.m_curAnimNameIndex][animInfo.m_curAnimIndex];
						}
					}
				}else{
					Debug.LogWarning(TAG+"animData.verties[animInfo.m_curAnimNameIndex]==null");
				}
			}
		}
	
		//网格动画是否有指定的动画,animName为动画名称
		public bool IsHaveAnimationAct(AO_Fish fish,string animName){
			bool has=true;
			// True if either a Unity clip or the mesh data has this name.
			if(fish.anim==null ||null==(fish.anim[animName])){
				has=false;
			}
			if(!has){
				has=true;
				if(!m_dicFishAnimData.ContainsKey(fish.fishNum)||!m_dicFishAnimData[fish.fishNum].animNames.Contains(animName)){
					has=false;
				}
			}
			return has;
		}
	
		public static void Clear() {
			self = null;
			// Static, so it also drops data loaded by AddNewFishNum.
			m_dicFishAnimData = new Dictionary<int, BY_FishAnimData>();
		}
	
		//提前渲染fish
		private void Render(AO_Fish fish)
		{
            // Looks for a child named after fishNum, then a child of that with the same name.
            Transform childT = fish.go_FishBody.transform.FindChild(fish.fishNum.ToString()).FindChild(fish.fishNum.ToString());

			fish.m_fishRender = childT.GetComponent<Renderer>();
			
			if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer
				&& fish.m_fishRender != null && fish.m_fishRender.sharedMaterial != null)
			{
				// Off Windows, this swaps the shader on the shared material, so every renderer
				// using that material changes.
				fish.m_fishRender.sharedMaterial.shader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
			}
			if (fish.m_fishRender != null)
			{
				if (fish.m_fishRender.sharedMaterial != null)
				{
					fish.m_orginMaterial=fish.m_fishRender.sharedMaterial;
					fish.m_orginShader=fish.m_fishRender.sharedMaterial.shader;
					// The mesh is taken only when a shared material exists; without one, m_mesh
					// stays as it was.
					fish.m_mesh=fish.m_fishRender.GetComponent<MeshFilter>();
				}
			}else
			{
				Debug.LogWarning("Fish鱼"+fish.fishNum+"缺少Renderer组件");
			
			}
		}
	}
}

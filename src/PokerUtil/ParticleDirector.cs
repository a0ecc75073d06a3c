/*
 * Plays a timed sequence of effects. Each entry of parts is switched on with its emitter after its
 * begin time, and its emitter is stopped after begin plus life time. The whole object is destroyed
 * after destroyTime, with ParticleFinish raised first. parts, beginTimes and lifeTimes are indexed
 * together, and states records each part's stage (0 waiting, 1 emitting, 2 stopped), which only
 * moves forward. All times are measured from Start in unscaled real time.
 */
using System;
using UnityEngine;

namespace PokerUtil
{
	
	/// <summary>
	/// 粒子系统导演类
	/// </summary>
	public class ParticleDirector : MonoBehaviour
	{
		// public member
		public float destroyTime;
		public GameObject[] parts;
		public float[] beginTimes;
		public float[] lifeTimes;

		// private member
		/* state[],0:表示处于显示之前；1:表示正在显示；
		 * 2:表示正在销毁。
		 */
		int[] states;
		float startTime;
		float intensityMax;
		Light pointLight;
		float oneThirdTime;
		
		public void OnParticleFinish()
		{
			 if(ParticleFinish!= null)
			 {
			 	ParticleFinish(this.gameObject);
			 }
		}		
		
		
		void Start()
		{
			oneThirdTime = destroyTime / 3.0f;
			pointLight = this.gameObject.GetComponent<Light>();
			if (pointLight != null) {
				intensityMax = pointLight.intensity;
			}
			
			if (parts == null || beginTimes == null || lifeTimes == null
				|| parts.Length != beginTimes.Length
				|| beginTimes.Length != lifeTimes.Length)
			{
				// A mismatch is only logged, and setup continues. Update indexes beginTimes and
				// lifeTimes by each part's index.
				Debug.LogError("ParticleDirector setup particle error.\n");
			}
			
			states = new int[parts.Length];
			for (int i = 0; i < parts.Length; i ++)
			{
				parts[i].active = false;
				ParticleEmitter pt = parts[i].GetComponent<ParticleEmitter>();
				if (pt != null)
				{
					pt.emit = false;
				}
				
				states[i] = 0;
			}
			startTime = Time.realtimeSinceStartup;
		}

		
		void Update()
		{
			for (int i = 0; i < parts.Length; i ++)
			{
				if (states[i] == 0)
				{ 
				 	if (Time.realtimeSinceStartup > startTime + beginTimes[i])
					{
						// 例子显示。
						if (parts[i] != null)
						{
							parts[i].active = true;
							ParticleEmitter pt = parts[i].GetComponent<ParticleEmitter>();
							if (pt != null)
							{
								pt.emit = true;
							}
						}
						states[i] = 1;
					}
				}
				else if (states[i] == 1)
				{
					// With beginTimes[i]=1 and lifeTimes[i]=2, the part turns on after 1 s and
					// stops emitting after 3 s. It stays active; only emit is cleared.
					if (Time.realtimeSinceStartup > startTime + beginTimes[i] 
						+ lifeTimes[i])
					{
						// 例子消失。
						if (parts[i] != null)
						{
							ParticleEmitter pt = parts[i].GetComponent<ParticleEmitter>();
							if (pt != null) {
								pt.emit = false;
							}
						}
						states[i] = 2;
					}
				}
			}

			// 整体销毁检查
			if (Time.realtimeSinceStartup > startTime + destroyTime)
			{
				// Subscribers receive the GameObject before Destroy is requested.
				OnParticleFinish();
				Destroy(this.gameObject);
			}
		}
        /**
         * 事件委托
         */
		public delegate void EventHandler(GameObject sender);
        /**
         * 事件回调函数
         */
		public event EventHandler ParticleFinish;		
	}
}

/*
 * Wraps one AudioSource that this component adds to its own object. It plays clips either at once
 * or with a cross-fade coroutine, and tracks a STOP, PLAY or CROSS status. Registered listeners
 * are told when a clip stops, either through Stop, by being replaced, or by ending on its own,
 * which Update detects. The target volume is kept in m_fVolume, so a fade can run from and back to
 * it while the source volume moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace SoundComm
{
	public class SoundMonitor : MonoBehaviour
	{
		public enum PlayStatus : int
		{
			STOP,
			PLAY,
			CROSS,
		};
		
		protected AudioSource					m_pSource;
		/// <summary>
		/// Keys are the registered listeners; the stored hash code is not read anywhere in this
		/// class.
		/// </summary>
		protected Dictionary<ISoundListener, int> 	m_pAllListeners;
		
		/// <summary>
		/// Target volume, set only through SetVolume; fades move the source volume but leave this
		/// unchanged.
		/// </summary>
		protected float							m_fVolume;
		
		protected PlayStatus					m_ePlayStatus;
		
		void Awake()
		{
			m_ePlayStatus = PlayStatus.STOP;
			
			m_pSource = gameObject.AddComponent<AudioSource>();
			m_pAllListeners = new Dictionary<ISoundListener, int>();
			
			// Adopts the new source's default volume as the target volume.
			SetVolume(m_pSource.volume);
		}
		
		/// <summary>
		/// Adding the same listener twice has no effect.
		/// </summary>
		public void AddListener(ISoundListener listener)
		{
			if(!m_pAllListeners.ContainsKey(listener))
			{
				m_pAllListeners.Add(listener, listener.GetHashCode());
			}
		}
		
		public void RemoveListener(ISoundListener listener)
		{
			m_pAllListeners.Remove(listener);
		}
		
		public void SetVolume(float fVolume)
		{
			m_pSource.volume = fVolume;
			m_fVolume = fVolume;
		}
		
		public float GetVolume()
		{
			return m_pSource.volume;
		}
		
		public AudioSource GetAudioSource()
		{
			return m_pSource;
		}
		
		protected void _playIgnoreStatus(AudioClip clip, bool bLoop)
		{
			m_pSource.Stop();
			m_pSource.clip = clip;
			m_pSource.loop = bLoop;
			m_pSource.Play();
		}
		
		protected void _setStatus(PlayStatus status)
		{
			m_ePlayStatus = status;
		}
		
		/// <summary>
		/// The flag tells listeners whether the stop was requested (true) or the clip ended on its
		/// own (false).
		/// </summary>
		protected void _notifyPlayStop(bool bStopManually)
		{
			if(m_pSource == null)
			{
				return;
			}
			
			foreach(ISoundListener listener in m_pAllListeners.Keys)
			{
				if(listener != null)
				{
					listener.OnPlayStop(m_pSource.clip, bStopManually);
				}
			}
		}
		
		/// <summary>
		/// Listeners are notified only when the status was not already STOP, so repeated Stop calls
		/// don't notify twice; the source is stopped regardless.
		/// </summary>
		public void Stop()
		{
			if(m_ePlayStatus != PlayStatus.STOP)
			{
				StopAllCoroutines();
				
				_setStatus(PlayStatus.STOP);
				_notifyPlayStop(true);
			}
			
			m_pSource.Stop();
		}
		
		public void Play(AudioClip clip, bool bLoop)
		{
			if(clip == null)
			{
				return;
			}
			
			// A clip cut off by a new one counts as a manual stop for the listeners.
			if(m_pSource.isPlaying)
			{
				_notifyPlayStop(true);
			}
			
			// Cancels any running cross-fade so it cannot take over the source afterwards.
			StopAllCoroutines();
			
			_playIgnoreStatus(clip, bLoop);
			_setStatus(PlayStatus.PLAY);
		}
		
		IEnumerator FadeAudio(AudioClip clip, bool bLoop, float fFadeTime)
		{
			// Half the time fades the old clip out and half fades the new one in; for example, 2
			// seconds gives 1 second each way.
			fFadeTime /= 2.0f;
			
			// With zero target volume or a fade under about 0.02 seconds in total, it falls back
			// to a plain Play.
			if(m_fVolume > 0 && fFadeTime > 0.01f)
			{
				// CROSS keeps Update from treating the silent gap as a natural end.
				_setStatus(PlayStatus.CROSS);
				
				float start;
				float end;
				float i;
				float step;
				if(m_pSource.isPlaying)
				{
	                    	// Fade-out counts i down from 0 past -volume. With volume 1 and 1
	                    	// second, step is -1 per second, and Lerp's t = i/(end-start) rises
	                    	// from 0 to 1, taking the volume to 0; Lerp clamps the last overshoot.
	                    	start=m_fVolume;
	                    	end=0.0f;
	                    	i = 0.0f;
	                    	step = (end-start)/fFadeTime;
	                    	while(i >= end-start) 
	                    	{  
	                    		i += step*Time.deltaTime;  
	                    		m_pSource.volume = Mathf.Lerp(start,end,i/(end-start));
							Debug.Log("volume down: " + m_pSource.volume);
							yield return i;  
						}  
						
						_notifyPlayStop(true);
				}
	
				
		            	// The new clip starts at the volume left by the fade-out, or at the
		            	// current source volume if nothing was playing, and the first loop pass
		            	// then sets it near 0.
		            	_playIgnoreStatus(clip, bLoop);
		            	_setStatus(PlayStatus.PLAY);
				start = 0.0f;
				end = m_fVolume;
				i = 0;
				step = (end-start)/fFadeTime;
				// Fade-in mirrors the fade-out: i climbs from 0 past the target volume, so the
				// source volume ends at m_fVolume.
				while(i <= end-start) 
				{  
					i += step*Time.deltaTime;  
					m_pSource.volume = Mathf.Lerp(start,end,i/(end-start));
					Debug.Log("volume up: " + m_pSource.volume);
					yield return i;  
				}  
	         	} 
	         	else 
	         	{  
	        		Play(clip, bLoop);
	         	}  
		}
		
		public void CrossFade(AudioClip clip, bool bLoop, float fFadeTime)
		{
			if(clip == null)
			{
				return;
			}
			
			// A newer cross-fade replaces any cross-fade that is still running.
			StopAllCoroutines();
			
			StartCoroutine(FadeAudio(clip, bLoop, fFadeTime));
		}
		
		void Update()
		{
			// Only PLAY is checked, so a looping clip, which stays playing, or a cross-fade in
			// progress never triggers a natural-end notice.
			if(m_ePlayStatus == PlayStatus.PLAY && m_pSource.isPlaying == false)
			{
				_setStatus(PlayStatus.STOP);
				_notifyPlayStop(false);
			}
		}
	}
}

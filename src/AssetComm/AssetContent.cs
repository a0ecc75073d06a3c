/*
 * Holds one requested path's load and the data it yields: raw bytes, a WWW download or an asset
 * bundle. The async loader creates it, sets both paths, runs StartLoading as a coroutine and polls
 * IsLoaded. StartLoading picks the remote or local routine from the modified path, and each
 * routine passes the bytes through Decryt and, for bundle paths, builds a bundle from memory. The
 * status reaches LOADED whether or not data was obtained, so the getters must cope with every
 * field being null.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using MeltaRa.Utillities;
namespace AssetComm
{
	public class AssetContent
	{
		public enum LoadStatus { TO_LOAD, LOADING, LOADED };

		public AssetContent(AssetBundleAsyncLoader loader)
		{
			m_pLoader = loader;
			m_eLoadStatus = LoadStatus.TO_LOAD;
		}

		public string GetModifiedPath() { return m_strModifiedPath; }
		public string GetReqPath() { return m_strReqPath; }

		/// <summary>
		/// Raw bytes win over the download. They remain only when no bundle was built from them.
		/// </summary>
		public byte[] GetBytes()
		{
			if (m_sRawData != null)
				return m_sRawData;

			if (m_sRemoteData != null)
				return m_sRemoteData.bytes;

			return null;
		}

		public Texture GetImage()
		{
			// Uses the bundle built from memory first, else the downloaded bundle, and loads the
			// main asset by its name. The object getters below follow the same order.
			if (m_sLocalAsset != null) {
				return m_sLocalAsset.Load (m_sLocalAsset.mainAsset.name) as Texture;
			} else if (m_sRemoteData != null) {
				return m_sRemoteData.assetBundle.Load (m_sRemoteData.assetBundle.mainAsset.name) as Texture;
			} else {
				return null;
			}
		}

		public Texture GetImage (string subAsset)
		{
			if (m_sLocalAsset != null) {
				return m_sLocalAsset.Load (subAsset) as Texture;
			} else if (m_sRemoteData != null) {
				return m_sRemoteData.assetBundle.Load (subAsset) as Texture;
			} else {
				return null;
			}
		}

		public UnityEngine.Object GetObject()
		{
			if (m_sLocalAsset != null) {
				return m_sLocalAsset.Load (m_sLocalAsset.mainAsset.name);
			} else if (m_sRemoteData != null) {
				return m_sRemoteData.assetBundle.Load (m_sRemoteData.assetBundle.mainAsset.name);
			} else {
				return null;
			}
		}

		public UnityEngine.Object GetObject(string subAsset)
		{
			if (m_sLocalAsset != null) {
				return m_sLocalAsset.Load (subAsset);
			} else if (m_sRemoteData != null) {
				return m_sRemoteData.assetBundle.Load (subAsset);
			} else {
				return null;
			}
		}

		internal bool IsLoaded()
		{
			return (m_eLoadStatus == LoadStatus.LOADED);
		}
		/// <summary>
		/// Resets the status to TO_LOAD and releases every source. Unload(false) frees the bundle
		/// data but leaves objects already taken from it alive.
		/// </summary>
		internal void Unload()
		{
			try
			{
				m_eLoadStatus = LoadStatus.TO_LOAD;

				m_sRawData = null;
						
				if (m_sRemoteData != null)
				{
					if (m_sRemoteData.assetBundle != null)
					{
						m_sRemoteData.assetBundle.Unload(false);
					}
					
					m_sRemoteData.Dispose();
					m_sRemoteData = null;
				}
				
				if (m_sLocalAsset != null)
				{
					m_sLocalAsset.Unload(false);
					m_sLocalAsset = null;
				}
			}
			catch (Exception e)
			{
				Utilities.Logger.Log("AssetContent.Unload: " + e.Message);
			}
		}

		/// <summary>
		/// Returns its input by default. An override may return a new array, which the remote
		/// routine treats as its sign to keep the decoded bytes.
		/// </summary>
		public virtual byte[] Decryt(byte[] bytes)
		{
			return bytes;
		}

		#region Internal Method
		internal IEnumerator StartLoading()
		{
			IEnumerator loading;
			if ( m_pLoader.IsRemoteAsset(m_strModifiedPath) )
			{
				loading = _loadRemoteData();
				while (loading.MoveNext())
					yield return loading.Current;
			}
			else
			{
				loading = _loadLocalData();
				while (loading.MoveNext())
					yield return loading.Current;
			}
		}

		/// <summary>
		/// Appends the time since startup as a query parameter, using &amp; when a query already
		/// exists, so repeated requests get different URLs. For example, "a/b.asset?x=1" becomes
		/// "a/b.asset?x=1&amp;weirdVersion=12.5".
		/// </summary>
		protected string MakeURL(string urlOri)
		{
			if (urlOri.IndexOf("?") != -1)
				return (urlOri + "&weirdVersion=" + Time.realtimeSinceStartup);
			else
				return (urlOri + "?weirdVersion=" + Time.realtimeSinceStartup);
		}
	
		IEnumerator _loadRemoteData()
		{
			m_eLoadStatus = LoadStatus.LOADING;
			
			string url = MakeURL(m_strModifiedPath);
			
			m_sRemoteData = new WWW(url);
			
			// Yields the progress each frame until the download completes; the routine goes on to
			// LOADED whatever the download's result.
			while (!m_sRemoteData.isDone) 
			{
				yield return m_sRemoteData.progress;
			}
			
			byte[] decrypt = Decryt(m_sRemoteData.bytes);
			
			// Branches on reference identity: only an array that is a different object from
			// m_sRemoteData.bytes counts as transformed. In that case the raw bytes are kept, the
			// download is disposed and, for a bundle path, a bundle is built from them.
			if ( decrypt != m_sRemoteData.bytes) 
			{
				m_sRawData = decrypt;
				
				m_sRemoteData.Dispose();
				m_sRemoteData = null;

				//load the new data
				if ( m_pLoader.IsAssetBundle(m_strModifiedPath) )
				{
					AssetBundleCreateRequest request = null;
					
					request = AssetBundle.CreateFromMemory(m_sRawData);
					
					while (!request.isDone)
					{
						yield return request.progress;
					}
					
					// On success the raw bytes are dropped because the bundle now holds the data;
					// on failure they stay available to GetBytes.
					if (request.assetBundle != null)
					{
						m_sLocalAsset = request.assetBundle;
						//save memory
						m_sRawData = null;
					}
					
					request = null;
				}
			}
			
			m_eLoadStatus = LoadStatus.LOADED;
		}
		
		IEnumerator _loadLocalData()
		{
			m_eLoadStatus = LoadStatus.LOADING;
			
			IEnumerator loadLocalAsync = _loadLocalFile();
			
			while (loadLocalAsync.MoveNext()) 
			{
				yield return loadLocalAsync.Current;
			}
			
			// Null here means the file could not be opened or sized.
			if (m_sRawData != null) 
			{
				m_sRawData = Decryt(m_sRawData);				

				if ( m_pLoader.IsAssetBundle(m_strModifiedPath) ) 
				{
					AssetBundleCreateRequest request = null;
					
					request = AssetBundle.CreateFromMemory(m_sRawData);
					
					while (!request.isDone) 
					{
						yield return request.progress;
					}
					
					if (request.assetBundle != null)
					{
						m_sLocalAsset = request.assetBundle;
						//save memory
						m_sRawData = null;
					}
					
					request = null;
				}
			}
			
			m_eLoadStatus = LoadStatus.LOADED;		
		}
		
		IEnumerator _loadLocalFile()
		{			
			FileStream stream = null;

			try
			{
				stream = new FileStream(m_strModifiedPath, FileMode.Open, FileAccess.Read);
				stream.Seek(0, SeekOrigin.Begin);
				m_sRawData = new byte[stream.Length];
			}
			catch (Exception e)
			{
				Utilities.Logger.Log("_loadFile: " + m_strModifiedPath + " " + e.Message);
				
				if (m_sRawData != null)
					m_sRawData = null;
				
				yield break;
			}
			
			int iReaded = 0;
			
			while ( iReaded < stream.Length ) 
			{
				// at most 1MB each time
				const int oneRead = 1024 * 1024;
				// Reads at most 1 MB per pass and yields after each read, so a large file is
				// spread over several frames. For example, a 2.5 MB file takes three reads: 1 MB,
				// 1 MB and 0.5 MB.
				int iNowRead = stream.Read(m_sRawData, iReaded, (stream.Length - iReaded > oneRead)? oneRead : (int)(stream.Length - iReaded));
				
				if (iNowRead <= 0) 
				{//why not aviliable ?
					break;
				}
				
				iReaded += iNowRead;
				
				yield return iReaded;
			}
			
			if (stream != null)
				stream.Close();
		}

		/// <summary>
		/// Both setters must run before StartLoading. The modified path drives the load, and the
		/// requested path is the loader's key.
		/// </summary>
		internal void SetModifiedPath(string strPath) { m_strModifiedPath = strPath; }
		
		internal void SetReqPath(string strPath) { m_strReqPath = strPath; }
		#endregion

		#region Protected Member
		protected AssetBundleAsyncLoader m_pLoader;
		
		protected string m_strModifiedPath;

		protected string m_strReqPath;
		
		protected WWW m_sRemoteData;
		
		protected AssetBundle m_sLocalAsset;

		protected byte[] m_sRawData;

		protected LoadStatus m_eLoadStatus;

		#endregion
	}
}

/*
 * Loads assets synchronously through Unity's Resources folder and caches each loaded object by its
 * resource path. Paths are joined to the base path and stripped of any extension before lookup.
 * UnloadAsset only forgets a cache entry, while UnloadAllAsset also asks Unity to release unused
 * assets. Initialise, called from Awake, must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using MeltaRa.Utillities;
using System;


namespace AssetComm {
	public class ResourceLoader : MonoBehaviour, IAssetLoader, IAssetSyncLoader {

		public void SetBasePath(string strPath) {m_strBasePath = strPath;}


		public byte[] LoadByteSync(string strPath) {
			Debug.Log(strPath);

			// Only a TextAsset yields bytes; any other asset type gives null.
			TextAsset tx = this.LoadAssetSync(strPath) as TextAsset;

			if (tx != null)
				return tx.bytes;

			return null;
		}

		public object LoadAssetSyncFullPath(string strFullPath) {
			if (m_sResources.ContainsKey(strFullPath)) {
				return m_sResources[strFullPath];
			}
			else {
				UnityEngine.Object obj = Resources.Load(strFullPath);

				// Failed loads are not cached, so they are retried on the next call.
				if (obj != null)
					m_sResources.Add(strFullPath, obj);

				return obj;
			}	
		}

		public object LoadAssetSync(string strPath) {
			strPath = Utilities.PathTool.ConcatDir(m_strBasePath, strPath);

			if ( System.IO.Path.HasExtension(strPath) ) {
				 
				// Keeps the directory and the file name without its extension, so the key matches
				// the entry that LoadAssetSyncFullPath caches.
				strPath = Utilities.PathTool.ConcatDir(System.IO.Path.GetDirectoryName(strPath), System.IO.Path.GetFileNameWithoutExtension(strPath));
			}

			return LoadAssetSyncFullPath(strPath);
		}

		public object LoadAssetSync(string strPath, string strSubAsset) {
			//IGNORE SUBASSET
			return this.LoadAssetSync(strPath);
		}

		public void UnloadAsset(string strPath) {
			strPath = Utilities.PathTool.ConcatDir(m_strBasePath, strPath);
			if ( System.IO.Path.HasExtension(strPath) ) {
				strPath = Utilities.PathTool.ConcatDir(System.IO.Path.GetDirectoryName(strPath), System.IO.Path.GetFileNameWithoutExtension(strPath));
			}
			if (m_sResources.ContainsKey(strPath)) {
				m_sResources.Remove(strPath);
			}
		}

		public void UnloadAllAsset() {
			m_sResources.Clear();

			Resources.UnloadUnusedAssets();
		}

		public void FreeMemory() {
			System.GC.Collect();
		}

		private void OnDestroy() {
			UnloadAllAsset();
		}

		#region Protected Member
		protected Dictionary<string, UnityEngine.Object> m_sResources;
		protected string m_strBasePath = string.Empty;

		public virtual void Initialise() {
			m_sResources = new Dictionary<string, UnityEngine.Object>();
		}

		void Awake()
		{
			Initialise();
		}
		#endregion
	}
}

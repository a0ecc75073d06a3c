using UnityEngine;
using System.Collections.Generic;
using MeltaRa.Utillities;
using System;
using System.IO;

namespace AssetComm {
	public class AssetBundleSyncLoader : AssetBundleBaseLoader, IAssetLoader, IAssetSyncLoader {
		public AssetBundleSyncLoader() : base() { }
		
		public void SetBasePath(string strPath) {m_strBasePath = strPath;}


		public byte[] LoadByteSync(string strPath) {
			strPath = Utilities.PathTool.ConcatDir(m_strBasePath, AddExtName(strPath));//concat path

			if (IsAssetBundle(strPath)) {
				if (m_sBundleLoaded.ContainsKey(strPath) && m_sBundleLoaded[strPath].bytes != null) {
					return m_sBundleLoaded[strPath].bytes;
				}
				else {
					//yes we used it as textasset
					TextAsset tx = this.LoadAssetSyncFullPath(strPath) as TextAsset;

					if (tx == null)
						return null;

					if (m_sBundleLoaded.ContainsKey(strPath))
						m_sBundleLoaded[strPath].bytes = tx.bytes;

					return tx.bytes;
				}
			}
			else {//local file
				if (m_sBundleLoaded.ContainsKey(strPath)) {
					return m_sBundleLoaded[strPath].bytes;
				}
				else {
					AssetItem item = new AssetItem();

					try {
						FileStream fs = File.Open(strPath, FileMode.Open);
						item.bytes = new byte[fs.Length];
						fs.Read(item.bytes, 0, (int)fs.Length);
						fs.Close();
					}
					catch (Exception e) {
						Debug.Log("LoadByteSync: " + e.Message);
					}

					if (item.bytes != null) {
						m_sBundleLoaded.Add(strPath, item);
						return item.bytes;
					}
				}
			}

			//catch all fail
			return null;
		}
		
		public object LoadAssetSyncFullPath(string strFullPath) {
			AssetBundle ab = null;

			
			if (m_sBundleLoaded.ContainsKey(strFullPath) == false) {
				AssetItem item = new AssetItem();
				item.asset = AssetBundle.CreateFromFile(strFullPath);
				if (item.asset != null) {
					m_sBundleLoaded.Add(strFullPath, item);
					ab = item.asset;
				}
				else {
					#if UNITY_IPHONE
					Debug.LogWarning("Load AssetBundle Error in IOS!");
					#endif
					
					Utilities.Logger.Log("Load Asset Failed: " + strFullPath);
				}
			}
			else {
				ab = m_sBundleLoaded[strFullPath].asset;
			}
			
			if (ab != null) {
				
				if (ab.mainAsset == null) {
					Debug.LogWarning("load sync: " + strFullPath + " " + ab.mainAsset);
				}
				
				return ab.mainAsset;
			}
			
			return null;			
		}

		public object LoadAssetSync(string strPath) {
			strPath = Utilities.PathTool.ConcatDir(m_strBasePath, AddExtName(strPath));

			return LoadAssetSyncFullPath(strPath);
		}

		public object LoadAssetSync(string strPath, string strSubAsset) {
			strPath = Utilities.PathTool.ConcatDir(m_strBasePath, AddExtName(strPath));
			AssetBundle ab = null;
			
			if (m_sBundleLoaded.ContainsKey(strPath) == false) {
				AssetItem item = new AssetItem();
				item.asset = AssetBundle.CreateFromFile(strPath);
				if (item.asset != null) {
					m_sBundleLoaded.Add(strPath, item);
					ab = item.asset;
				}
			}
			else {
				ab = m_sBundleLoaded[strPath].asset;
			}

			if (ab != null) {
				return ab.Load(strSubAsset);
			}

			return null;
		}

		public void UnloadAsset(string strPath) {
			if (m_sBundleLoaded.ContainsKey(strPath)) {
				m_sBundleLoaded[strPath].Unload();
				m_sBundleLoaded.Remove(strPath);
			}
		}

		public void UnloadAllAsset() {
			Debug.Log("AssetBundleSyncLoader.UnloadAllAsset()");

			foreach (AssetItem asset in m_sBundleLoaded.Values) {
				asset.Unload();
			}

			m_sBundleLoaded.Clear();

			Resources.UnloadUnusedAssets();
		}

		public void FreeMemory() {
			System.GC.Collect();
		}

		private void OnDestroy() {
			UnloadAllAsset();
		}

		#region Protected Member
		protected string m_strBasePath = string.Empty;
		protected Dictionary<string, AssetItem> m_sBundleLoaded = new Dictionary<string, AssetItem>();

		
		protected class AssetItem {
			public byte[] bytes;
			public AssetBundle asset;

			public AssetItem() { }

			public void Unload() {
				if (asset != null) {
					asset.Unload(false);
					asset = null;
				}

				bytes = null;
			}
		}
		#endregion
	}
}

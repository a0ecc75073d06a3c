using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;

public class AssetBundleManager
{
	public const string clientFilesName = "clientFiles.dat"; //客户端所需文件单独打包
	private static Hashtable preloadedGameObjects = new Hashtable();

	private static Hashtable dependsTable = new Hashtable();

	private static Hashtable loadedAssetBundles = new Hashtable();
	private static Hashtable loadedAssetBundleSize = new Hashtable();
	private static Hashtable loadingAssetBundles = new Hashtable();
	private static Hashtable loadFailAssetBundles = new Hashtable();
	private static Hashtable loadedAssetBundleRefs = new Hashtable();
	private static ArrayList unloadQueue = new ArrayList();

	static bool loadError;
	public static IEnumerator Init()
	{
		yield return ResourceManager.Instance().StartCoroutine(AssetFileManager.LoadVersions());
		if(AssetFileManager.loadError)
		{
#if UNITY_EDITOR
			UnityEngine.Debug.LogError("AssetFileManager.loadError");
#endif
			yield break;
		}
		yield return ResourceManager.Instance().StartCoroutine(AssetBundleUpdator.CheckUpdate());

		yield return ResourceManager.Instance().StartCoroutine(LoadDepends());
		if(loadError)
		{
#if UNITY_EDITOR
			UnityEngine.Debug.LogError("loadError");
#endif
			yield break;
		}
	}
	
	public static IEnumerator LoadDepends()
	{
		dependsTable.Clear();
		byte[] xmlData = null;
		if(AssetFileManager.needUpdateTable.ContainsKey(clientFilesName))
		{
			object[] outTmp = new object[1];
			yield return ResourceManager.Instance().StartCoroutine(AssetBundleUpdator.DownloadRemoteAssetBundle(clientFilesName, outTmp, true));
			if(outTmp[0] != null)
			{
				xmlData = (byte[])outTmp[0];
			}
			else
			{
				loadError = true;
#if UNITY_EDITOR
				Debug.LogError("加载"+clientFilesName+"失败!");
#endif
			}
		}
		else
		{
			AssetFileManager.LoadFileRequest req = new AssetFileManager.LoadFileRequest(clientFilesName);
			yield return ResourceManager.Instance().StartCoroutine(AssetFileManager.LoadFileAsync(req));
			if(req.data == null)
			{
				loadError = true;
#if UNITY_EDITOR
				Debug.LogError("加载"+clientFilesName+"失败!");
#endif
			}
			else
			{
				xmlData = req.data;
			}
		}

		//处理
		if(xmlData != null)
		{
			BinaryReader ins = new BinaryReader(new System.IO.MemoryStream(xmlData));

			int bundleCount = ins.ReadInt32();
			for(int i=0; i<bundleCount; ++i)
			{
				string abName = ins.ReadString();

				int dependCount = ins.ReadInt32();
				string[] depends = new string[dependCount];
				for(int j=0; j<dependCount; ++j)
				{
					depends[j] = ins.ReadString();
				}
				
				dependsTable.Add(abName, depends);
			}

			ins.Close();
		}
	}

	public static IEnumerator LoadGameObject(string dir, string name, Type objType, UnityEngine.Object[] result, bool autoUnloadBundle)
	{
		//预加载的GameObject
		if(preloadedGameObjects.ContainsKey(name))
		{
			result[0] = preloadedGameObjects[name] as UnityEngine.Object;
			yield break;
		}

		//从ab包加载的GameObject
		yield return ResourceManager.Instance().StartCoroutine(LoadAssetBundle(dir, name));

		//保证能取到资源
		AssetBundle ab = (AssetBundle)loadedAssetBundles[name];
		if(ab != null)
		{
			result[0] = ab.mainAsset;
		}
		if(autoUnloadBundle)
		{
			AddRef(name, -1);
			string[] depends = (string[])dependsTable[name];
			if(depends != null)
			{
				for(int i=0; i<depends.Length; ++i)
				{
					AddRef(depends[i], -1);
				}
			}
		}
	}
	
	public static IEnumerator LoadAssetBundle(string dir, string name)
	{
		string[] depends = (string[])dependsTable[name];
		if(depends != null)
		{
			ArrayList loadingBundles = new ArrayList();
			for(int i=0; i<=depends.Length; ++i)
			{
				//将已加载的Bundle从列表中去掉
				for(int j=0; j<loadingBundles.Count; ++j)
				{
					if(loadedAssetBundles.ContainsKey(loadingBundles[j]))
					{
						AddRef((string)loadingBundles[j], 1);
						loadingBundles.RemoveAt(j);
						j--;
					}
					else if(loadFailAssetBundles.ContainsKey(loadingBundles[j]))
					{
						loadingBundles.RemoveAt(j);
						j--;
					}
				}
				
				if(i == depends.Length)
				{
					if(loadingBundles.Count == 0) break;

					yield return null;
					i--;
					continue;
				}

				if(!loadedAssetBundles.ContainsKey(depends[i]))
				{
					if(loadingBundles.Count >= 10 || loadingAssetBundles.Count >= 10 )
					{
						i--;
						yield return null;
					}

					else
					{
						ResourceManager.Instance().StartCoroutine(LoadSingleAssetBundle(dir, depends[i]));
						loadingBundles.Add(depends[i]);
					}
				}
				else
				{
					AddRef(depends[i], 1);
				}
			}
		}
		yield return ResourceManager.Instance().StartCoroutine(LoadSingleAssetBundle(dir, name));
		AddRef(name, 1);
	}

	protected static IEnumerator LoadSingleAssetBundle(string dir, string name)
	{
		if(RecoverAssetBundleFromTrash(name))
		{
			yield break;
		}

		while(loadingAssetBundles.ContainsKey(name))
		{
			yield return null;
		}
		
		if(loadedAssetBundles.ContainsKey(name))
		{
			yield break;
		}

		loadingAssetBundles.Add(name, name);
		object[] loadInfo = new object[2];
		yield return ResourceManager.Instance().StartCoroutine(AssetFileManager.LoadSingleAssetBundle(dir, name, loadInfo));

		if(loadInfo[0] == null)
		{
			if(!loadedAssetBundles.ContainsKey(name) && !RecoverAssetBundleFromTrash(name) && !loadFailAssetBundles.ContainsKey(name))
			{
				loadFailAssetBundles.Add(name, name);
			}
		}
		else
		{
			loadedAssetBundles.Add(name, (AssetBundle)loadInfo[0]);
			loadedAssetBundleSize[name] = (int)loadInfo[1];
		}
		
		loadingAssetBundles.Remove(name);
	}
	
	protected static void AddRef(string name, int delta)
	{
		if(!loadedAssetBundles.ContainsKey(name)) return;

		int value;
		if(loadedAssetBundleRefs.ContainsKey(name))
		{
			value = (int)loadedAssetBundleRefs[name] + delta;
		}
		else
		{
			value = delta;
		}
		
		if(value <= 0)
		{
			AssetBundle ab = loadedAssetBundles[name] as AssetBundle;
			loadedAssetBundleRefs.Remove(name);
			loadedAssetBundles.Remove(name);

			//把资源包放到临时队列，如果要加载则直接加进
			unloadQueue.Add(name);
			unloadQueue.Add(ab);
			unloadQueue.Add((int)Time.time);
			
			gc();
		}
		else
		{
			loadedAssetBundleRefs[name] = value;
		}
	}

	protected static bool RecoverAssetBundleFromTrash(string name)
	{
		for(int i=0; i<unloadQueue.Count; i+=3)
		{
			string key = unloadQueue[i] as string;
			if(key == name)
			{
				loadedAssetBundles.Add(name, unloadQueue[i + 1] as AssetBundle);
				unloadQueue.RemoveAt(i);
				unloadQueue.RemoveAt(i);
				unloadQueue.RemoveAt(i);
				
				return true;
			}
		}
		
		return false;
	}

	protected static void gc()
	{
		//卸载超时的资源
		int memSize = 0;
		for(int i=0; i<unloadQueue.Count; i+=3)
		{
			string key = unloadQueue[i] as string;
			int time = (int)unloadQueue[i + 2];
			if(Time.time - time > 60.0)
			{
				(unloadQueue[i + 1] as AssetBundle).Unload(false);
				unloadQueue.RemoveAt(i);
				unloadQueue.RemoveAt(i);
				unloadQueue.RemoveAt(i);
				i -= 3;
			}
			else
			{
				memSize += (int)loadedAssetBundleSize[key];
			}
		}
		
		for(int i=0; i<unloadQueue.Count; i+=3)
		{
			string key = unloadQueue[i] as string;
			
			if(memSize > 30 * 1024 * 1024)		//临时改为30兆
			{
				memSize -= (int)loadedAssetBundleSize[key];
				(unloadQueue[i + 1] as AssetBundle).Unload(false);
				unloadQueue.RemoveAt(i);
				unloadQueue.RemoveAt(i);
				unloadQueue.RemoveAt(i);
				i -= 3;
			}
		}
	}
}

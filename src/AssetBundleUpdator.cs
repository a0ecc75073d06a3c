using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;
using Happy_BuYu;

public class AssetBundleUpdator
{
	static int versionChangeCount = 0;
	
	public static IEnumerator CheckUpdate()
	{
		object[] outTmp = new object[1];
		yield return ResourceManager.Instance().StartCoroutine(
			DownloadRemoteAssetBundle("pook_versionFile1.dat", outTmp, false));
		if (outTmp[0] != null)
		{
#if UNITY_EDITOR
			Debug.LogError("CheckUpdate Get Table");
#endif
			AssetFileManager.needUpdateTable.Clear();
			
			BinaryReader ins = new BinaryReader(new MemoryStream((byte[])outTmp[0]));
			string versionNum = null;
			try{
				versionNum = ins.ReadString();
				if (versionNum.StartsWith("<html>") || versionNum.StartsWith("<!DOCTYPE"))
				{
					ins.Close();
					yield break;

				}
				int bundleCount = ins.ReadInt32();
				for (int i = 0; i < bundleCount; ++i)
				{
					string path = ins.ReadString();
					string md5 = ins.ReadString();
					if (!AssetFileManager.versionsTable.ContainsKey(path) || !AssetFileManager.versionsTable[path].Equals(md5))
					{
						AssetFileManager.needUpdateTable.Add(path, md5);
#if UNITY_EDITOR
						UnityEngine.Debug.LogError("add versionsTable " + path);
#endif
					}
				}	
			}catch(Exception e){
				UnityEngine.Debug.LogError("CheckUpdate e = "+e.Message);
				ResourceManager.Instance().StartCoroutine(AssetBundleUpdator.doFileUpdateAsync("errVersionFile.dat", (byte[])outTmp[0]));
				yield break;
			}
			ins.Close();
			AssetFileManager.versionNum = versionNum;
			
			if (AssetFileManager.needUpdateTable.Count > 0)
			{
				yield return ResourceManager.Instance().StartCoroutine(SaveVersionsAsync());
			}
		}
		else {
			UnityEngine.Debug.LogError("CheckUpdate 失败");
		}
	}
	
	public static IEnumerator DownloadRemoteAssetBundle(string path, object[] output, bool isSave)
	{
		string url =  GlobalVO.BY_CenterServerManage.GetConfUrl()+"/"+PlatformAPI.GetPhoneModel()+"/"+ path;
		url = Sdk.Tools.HttpToHttps(url);
		WWW downReq = new WWW(AssetFileManager.PathToURL(url));
		yield return downReq;

		if (downReq.isDone && string.IsNullOrEmpty(downReq.error))
		{
			byte[] data = downReq.bytes;

			if (isSave)
				yield return ResourceManager.Instance().StartCoroutine(doFileUpdateAsync(path, data));
			AssetFileManager.needUpdateTable.Remove(path);
			AssetFileManager.versionsTable[path] = SimpleMD5.md5(data);
			
			versionChangeCount++;
			if (versionChangeCount >= 10)
			{
				versionChangeCount = 0;
				yield return ResourceManager.Instance().StartCoroutine(SaveVersionsAsync());
			}
			else
			{
				ResourceManager.Instance().StartCoroutine(CheckSaveVersions());
			}
			
			output[0] = data;
		}
		else
		{
#if UNITY_EDITOR
			UnityEngine.Debug.LogError("DownloadRemoteAssetBundle 错误 url = "+url+" downReq.error = "+downReq.error);
#endif
		}
	}
	
	protected static IEnumerator doFileUpdateAsync(string path, byte[] data)
	{
		string fullPath = GameSet.resFullPath + path;
		Sdk.Tools.writeFileFromBytes(data, fullPath);
		yield return null;
	}

	protected static IEnumerator SaveVersionsAsync()
	{
		byte[] data = GetVersionsData();
		yield return ResourceManager.Instance().StartCoroutine(doFileUpdateAsync("pook_versionFile1.dat", data));
		
		PlayerPrefs.SetInt("pook_versionFile1.dat", 1);
	}
	
	static IEnumerator CheckSaveVersions()
	{
		yield return new WaitForSeconds(10);
		if (versionChangeCount > 0)
		{
			versionChangeCount = 0;
			yield return ResourceManager.Instance().StartCoroutine(SaveVersionsAsync());
		}
	}
		
	protected static byte[] GetVersionsData()
	{
		MemoryStream memStream = new MemoryStream(300000);
		BinaryWriter outs = new BinaryWriter(memStream);
		outs.Write(AssetFileManager.versionNum);
		outs.Write(AssetFileManager.versionsTable.Count);
		foreach (string key in AssetFileManager.versionsTable.Keys)
		{
			outs.Write(key);
			outs.Write((string)AssetFileManager.versionsTable[key]);
		}

		outs.Close();

		return memStream.ToArray();
	}
}

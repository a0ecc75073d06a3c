/*
 * Downloads asset files over HTTP and swaps in a new MD5 list once a round completes. StartDiffer
 * fetches the remote MD5 list to a ".new" file. The response callback runs off the main thread and
 * only sets flags on a DownloadInfo. LoopCheck polls those flags every 0.1 s on the main thread,
 * dispatches results to listeners and refills download slots. A listener then calls StartDownload
 * to queue the files the differ reports; when nothing is queued or running, the ".new" list
 * replaces the old one unless any download failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using System.IO;
using Utilities;

namespace AssetUpdate
{
	/// <summary>
	/// State for one request in flight; downloadOver is set by the response callback and read by
	/// LoopCheck on the main thread.
	/// </summary>
	public class DownloadInfo
	{
		public string remotePath;
		public string localPath;
		public HttpWebRequest httpRequest;
		public IAsyncResult asyncResult;

		/// <summary>
		/// Reflects how far the transfer got: SOCKET_ERROR before a response, FILE_OPEN_FAILED
		/// while writing, OK only after the final move.
		/// </summary>
		public DownloadErrorType errorType;
		public DownloadFileType fileType;

		public bool downloadOver;
	}

	/// <summary>
	/// Queued entry waiting for a free download slot.
	/// </summary>
	public class ToDownloadInfo
	{
		public string remotePath;
		public string localPath;
	}

	public class AssetUpdater : MonoBehaviour
	{
		// 远程文件地址
		protected string m_strRemoteRoot;

		// 本地文件地址
		protected string m_strLocalRoot;

		// 对比工具
		protected AssetUpdateDiffer m_pDiffer;

		// 记录所有资源的名称,md5码
		protected string m_strMD5Name = "files.dat";

		// 记录所有资源的大小
		protected string m_strSizeName = "file_size.dat";

		// 单次可以下载的文件数.
		protected int m_iMaxDownload = 1;

		// 当前正在下载的文件
		protected List<DownloadInfo> m_pFileDownloading = new List<DownloadInfo>();

		// 待下载的文件
		protected List<ToDownloadInfo> m_pFileToDownload = new List<ToDownloadInfo>();

		// 监听事件
		protected HashSet<AssetUpdateListener> m_pListeners = new HashSet<AssetUpdateListener>();

		// 本轮是否有下载失败(有则保留本地的旧md5列表)
		protected bool m_bDownloadFailed;

		void Awake()
		{
			// Polling keeps listener callbacks and list changes on the main thread.
			InvokeRepeating("LoopCheck", 0.1f, 0.1f);
		}

		// 开始文件对比
		public void StartDiffer()
		{
			m_bDownloadFailed = false;
			string remote = PathTool.CorrectSeparator(PathTool.ConcatDir(m_strRemoteRoot, m_strMD5Name));
			string local = PathTool.CorrectSeparator(PathTool.ConcatDir(m_strLocalRoot, m_strMD5Name + ".new"));

			DownloadFile(remote, local, DownloadFileType.MD5_FILE);
		}

		// 开始下载一个文件
		public void DownloadFile(string remotePath, string localPath, DownloadFileType fileType)
		{
			DownloadInfo info = new DownloadInfo();

			try
			{
				remotePath = PathTool.CorrectSeparator(remotePath);
				localPath = PathTool.CorrectSeparator(localPath);

				info.remotePath = remotePath;
				info.localPath = localPath;
				// Pessimistic default; stays as SOCKET_ERROR if the request never gets a response.
				info.errorType = DownloadErrorType.SOCKET_ERROR;
				info.fileType = fileType;

				HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(remotePath);
				info.httpRequest = request;
				// The DownloadInfo travels as AsyncState so the callback can fill it in.
				info.asyncResult = request.BeginGetResponse(ReadHttpToFile, info);

				m_pFileDownloading.Add(info);
			}
			catch (Exception e)
			{
				Utilities.Logger.Log("DownloadFile1:" + e.Message);
				info.errorType = DownloadErrorType.SOCKET_ERROR;
				// Marked finished at once so the next LoopCheck reports the failure like any other
				// completed download.
				info.downloadOver = true;
				m_pFileDownloading.Add(info);
			}
		}

		// 异步回调
		private void ReadHttpToFile(IAsyncResult result)
		{
			DownloadInfo info = (DownloadInfo)result.AsyncState;
			// Clears the flag so LoopCheck does not treat this entry as finished while the write
			// is still running.
			info.downloadOver = false;

			try
			{
				HttpWebResponse response = (HttpWebResponse)info.httpRequest.EndGetResponse(result);
				Stream sr = response.GetResponseStream();

				info.errorType = DownloadErrorType.FILE_OPEN_FAILED;

				// Data goes to a ".bak" file first, so an interrupted transfer never overwrites
				// the existing file at localPath.
				PathTool.CreateDir(PathTool.CorrectSeparator(Path.GetDirectoryName(info.localPath + ".bak")));

				FileStream fs = File.Open(info.localPath + ".bak", FileMode.Create);

				var buffer = new byte[4096];
				int nCount;
				do
				{
					nCount = sr.Read(buffer, 0, buffer.Length);
					if (nCount > 0)
					{
						fs.Write(buffer, 0, nCount);
					}
				}
				while (nCount > 0);

				fs.Close();
				sr.Close();
				response.Close();

				FileMove(info.localPath + ".bak", info.localPath);

				info.errorType = DownloadErrorType.OK;
			}
			catch (System.Exception e)
			{
				Utilities.Logger.Log("ReadHttpToFile: " + e.Message);
			}
			finally
			{
				// Set in finally so LoopCheck always collects the entry, whether it succeeded or
				// failed.
				info.downloadOver = true;
			}
		}

		private void LoopCheck()
		{
			bool isSomeFileDownloaded = false;
			// Iterates backwards so RemoveAt does not shift entries that have not been checked
			// yet.
			for (int i = m_pFileDownloading.Count - 1; i >= 0; i--)
			{
				if (m_pFileDownloading[i].downloadOver)
				{
					_downloadOver(m_pFileDownloading[i]);
					m_pFileDownloading.RemoveAt(i);

					isSomeFileDownloaded = true;
				}
			}

			// Slots are refilled only on a tick in which something finished and the device reports
			// network reachability.
			if (isSomeFileDownloaded
				&& Application.internetReachability != NetworkReachability.NotReachable)
			{
				CheckDownloading();
			}
		}

		// 下载过程结束
		protected void _downloadOver(DownloadInfo download)
		{
			if (download.httpRequest != null)
			{
				// Releases the request's resources; the response has already been read or has
				// failed by this point.
				download.httpRequest.Abort();
			}

			download.httpRequest = null;

			Utilities.Logger.Log("download: " + download.remotePath + "," + (download.errorType == DownloadErrorType.OK ? "OK" : "Failed"));

			if (download.fileType == DownloadFileType.COMMON_FILE)
			{
				fireDownloadFinished(download);
			}

			// MD5 list results go to the differ; common files go straight to listeners.
			if (download.fileType == DownloadFileType.MD5_FILE)
			{
				onMD5Downloaded(download);
			}

			if (download.errorType != DownloadErrorType.OK)
			{
				// Any failure in the round, including the MD5 list, keeps the old list in place at
				// the end of the round.
				m_bDownloadFailed = true;
			}
		}

		private void FileMove(string src, string dest)
		{
			// Clears the destination first so File.Move does not fail on an existing file.
			if (File.Exists(dest))
			{
				File.Delete(dest);
			}

			File.Move(src, dest);
		}

		public void AddToDownload(string remotePath, string localPath, bool bPriority)
		{
			ToDownloadInfo info = new ToDownloadInfo();

			info.remotePath = remotePath;
			info.localPath = localPath;

			// Priority entries go ahead of all queued files; on an empty queue, append has the
			// same effect.
			if (bPriority && m_pFileToDownload.Count > 0)
			{
				m_pFileToDownload.Insert(0, info);
			}
			else
			{
				m_pFileToDownload.Add(info);
			}

			CheckDownloading();
		}

		public void AddListener(AssetUpdateListener listener)
		{
			if (m_pListeners.Contains(listener))
			{
				return;
			}

			m_pListeners.Add(listener);
		}

		public void RemoveListener(AssetUpdateListener listener)
		{
			if (m_pListeners.Contains(listener))
			{
				m_pListeners.Remove(listener);
			}
		}

		public string FileNameOfSize
		{
			get { return m_strSizeName; }
			set { m_strSizeName = value; }
		}
		
		public int MaxDownload
		{
			get { return m_iMaxDownload; }
			set { m_iMaxDownload = value; }
		}

		public string MD5FileName
		{
			get { return m_strMD5Name; }
			set { m_strMD5Name = value; }
		}

		public string RemoteRoot
		{
			get { return m_strRemoteRoot; }
			set { m_strRemoteRoot = PathTool.CorrectSeparator(value); }
		}

		public string LocalRoot
		{
			get { return m_strLocalRoot; }
			set { m_strLocalRoot = PathTool.CorrectSeparator(value); }
		}

		/// <summary>
		/// Starts queued files until m_iMaxDownload are running. For example, with a limit of 3 and
		/// 1 running, curcount is 2, so up to two files start. This also runs right after the MD5
		/// list entry is removed, so unless a listener queued files during fireDifferFinished, the
		/// all-finished branch is taken at that point.
		/// </summary>
		protected void CheckDownloading()
		{
			int curcount = m_iMaxDownload - m_pFileDownloading.Count;
			for (int i = 0; i < curcount; i++)
			{
				if (m_pFileDownloading.Count < m_iMaxDownload && m_pFileToDownload.Count > 0)
				{
					DownloadFile(m_pFileToDownload[0].remotePath, m_pFileToDownload[0].localPath, DownloadFileType.COMMON_FILE);
					m_pFileToDownload.RemoveAt(0);
				}
				else if (m_pFileToDownload.Count == 0 && m_pFileDownloading.Count == 0)
				{
					//全部下载完成. 有失败时保留旧列表, 下次对比再下载.
					string src = PathTool.CorrectSeparator(PathTool.ConcatDir(m_strLocalRoot, m_strMD5Name));
					// The ".new" list fetched by StartDiffer is promoted over the old one only
					// when nothing failed.
					string dest = src + ".new";

					if (!m_bDownloadFailed)
					{
						FileMove(dest, src);
					}

					fireAllFinished();
					break;
				}
				else
				{
					break;
				}
			}
		}

		public void StartDownload()
		{
			// Depends on a differ created by onMD5Downloaded, so StartDiffer must have completed
			// first.
			List<string> pResult = m_pDiffer.GetDifResult();
			int iQueued = 0;
			foreach (string strMd5Key in pResult)
			{
				string localPath = PathTool.ConcatDir(m_strLocalRoot, strMd5Key);
				// Entries whose combined path resolves outside the local root are skipped, so
				// "../" in a key cannot write elsewhere.
				if (!IsUnderLocalRoot(localPath))
				{
					Utilities.Logger.Log("StartDownload: skip path outside local root: " + strMd5Key);
					continue;
				}

				AddToDownload(PathTool.ConcatDir(m_strRemoteRoot, strMd5Key), localPath, false);
				iQueued++;
			}

			if (iQueued == 0)
			{
				// Nothing to fetch, so listeners are told at once; the ".new" list is not moved on
				// this path.
				fireAllFinished();
			}
		}

		private bool IsUnderLocalRoot(string localPath)
		{
			try
			{
				string root = Path.GetFullPath(string.IsNullOrEmpty(m_strLocalRoot) ? "." : m_strLocalRoot);
				// The trailing separator stops a sibling such as "/data/root2" from matching a
				// root of "/data/root".
				if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
				{
					root += Path.DirectorySeparatorChar;
				}

				string full = Path.GetFullPath(localPath);
				// Ordinal comparison, so a difference in letter case counts as outside the root;
				// any path error returns false.
				return full.StartsWith(root, StringComparison.Ordinal);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// No listener is notified. Aborted callbacks still set flags on their DownloadInfo, but
		/// those objects are no longer in the list, so LoopCheck ignores them.
		/// </summary>
		public void CancelDownload()
		{
			m_pFileToDownload.Clear();

			foreach (DownloadInfo info in m_pFileDownloading)
			{
				if (info.httpRequest != null)
				{
					info.httpRequest.Abort();
				}
			}

			m_pFileDownloading.Clear();
		}

		public AssetUpdateDiffer AssetDiffer
		{
			get
			{
				return m_pDiffer;
			}
		}

		protected void onMD5Downloaded(DownloadInfo info)
		{
			try
			{
				if (info.errorType != DownloadErrorType.OK)
				{
					throw new System.Exception("md5 file download failed," + (int)info.errorType);
				}

				// A fresh differ is built for each round, replacing any previous result.
				m_pDiffer = new AssetUpdateDiffer(false);
				bool bRes = m_pDiffer.ProcessDif(m_strLocalRoot, m_strMD5Name, m_strMD5Name + ".new");
				if (!bRes)
				{
					info.errorType = DownloadErrorType.DIFFER_FAILED;
					throw new System.Exception("process differ failed," + (int)info.errorType);
				}
			}
			catch (System.Exception e)
			{
				Utilities.Logger.Log("onMD5Downloaded: " + e.Message + "\n" + e.StackTrace);
			}

			// Fires on failure too; listeners read errorType to decide whether to call
			// StartDownload.
			fireDifferFinished(info);
		}

		protected void fireDownloadFinished(DownloadInfo info)
		{
			// The try wraps the whole loop, so an exception from one listener also skips the
			// listeners after it.
			try
			{
				foreach (AssetUpdateListener listener in m_pListeners)
				{
					listener.fireDownloadFinished(this, info);
				}
			}
			catch (System.Exception e)
			{
				Utilities.Logger.Log("fireDownloadFinished: " + e.Message);
			}
		}

		protected void fireDifferFinished(DownloadInfo info)
		{
			try
			{
				foreach (AssetUpdateListener listener in m_pListeners)
				{
					listener.fireDifferFinished(this, info.errorType);
				}
			}
			catch (System.Exception e)
			{
				Utilities.Logger.Log("fireDifferFinished: " + e.Message);
			}
		}

		protected void fireAllFinished()
		{
			try
			{
				foreach (AssetUpdateListener listener in m_pListeners)
				{
					listener.fireAllFinished(this);
				}
			}
			catch (System.Exception e)
			{
				Utilities.Logger.Log("fireAllFinished: " + e.Message);
			}
		}
	}
}

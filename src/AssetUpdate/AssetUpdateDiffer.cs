/*
 * Works out which asset files must be downloaded by comparing a freshly fetched asset list with
 * the list already stored under the game root. ProcessDif reads the new list first and then the
 * old one into two maps keyed by normalized path. It then has calcDifResult fill m_pResult, which
 * GetDifResult hands out to the caller. Both list files have one entry per CRLF-terminated line: a
 * path that may contain spaces, then a hash as the last space-separated token. enumMD5Dir and
 * getMD5Value can build the new map from a directory tree by hashing each file on disk instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;
using AssetComm;
using Utilities;

namespace AssetUpdate
{
	/// <summary>
	/// Adds relativePath to the list entry; only enumMD5Dir fills it, and the map-building readers
	/// leave it unset.
	/// </summary>
	public class UpdateMD5Info : MD5Info
	{
		public string relativePath;
	};

	public class AssetUpdateDiffer
	{
		// 游戏根目录
		protected string m_strDir;

		// 旧资源列表文件
		protected string m_strMD5File;

		// 新资源列表文件
		protected string m_strNewMD5File;

		/// <summary>
		/// Both maps are keyed by the normalized path, so the same asset matches across the two
		/// lists only when both files spell its path the same way after separator correction.
		/// </summary>
		protected Dictionary<string, UpdateMD5Info> m_mapMD5Content;
		protected Dictionary<string, UpdateMD5Info> m_mapNewMD5Content;

		// meta文件是否计入校验
		protected bool m_bCheckMeta;

		// 对比结果
		protected List<string> m_pResult = new List<string>();

		// md5 拉取的状态
		protected bool m_bStatusOK = false;

		public AssetUpdateDiffer(bool bCheckMeta)
		{
			m_bCheckMeta = bCheckMeta;
		}

		/// <summary>
		/// Both file names are joined to strDir. The old list cannot fail in practice: when it is
		/// missing, the catch in readNewMD5File returns true with an empty map, so every new entry
		/// counts as changed. A failure on the new list returns false before m_bStatusOK is set,
		/// leaving m_pResult empty.
		/// </summary>
		public bool ProcessDif(string strDir, string strMD5File, string strNewMD5File)
		{
			m_pResult.Clear();
			m_bStatusOK = false;

			m_strDir = strDir;
			m_strMD5File = strMD5File;

			m_strNewMD5File = strNewMD5File;

			if (!readNewMD5File(true))
			{
				return false;
			}

			if (!readNewMD5File(false))
			{
				return false;
			}

			m_bStatusOK = true;

			calcDifResult();

			return true;
		}

		// 计算对比结果
		protected void calcDifResult()
		{
			if (!m_bStatusOK)
			{
				return;
			}

			foreach (string key in m_mapNewMD5Content.Keys)
			{
				if (m_mapMD5Content.ContainsKey(key))
				{
					UpdateMD5Info newInfo = m_mapNewMD5Content[key];
					UpdateMD5Info oldInfo = m_mapMD5Content[key];

					if (string.Compare(newInfo.md5, oldInfo.md5, true) != 0)
					{
						m_pResult.Add(key);
					}
					else if (m_bCheckMeta)
					{
						// Both readers set metaMD5 to empty, so for lists loaded by readNewMD5File
						// this comparison never adds a key.
						if (newInfo.metaMD5 != oldInfo.metaMD5) // 文件md5相同, meta需要检查更新
						{
							m_pResult.Add(key);
						}
					}
				}
				else
				{
					m_pResult.Add(key);
				}
			}
		}

		public List<string> GetDifResult()
		{
			return m_pResult;
		}

		/// <summary>
		/// bNew = true loads the new list into m_mapNewMD5Content, false loads the old one into
		/// m_mapMD5Content; each call replaces that map before reading.
		/// </summary>
		protected bool readNewMD5File(bool bNew)
		{
			try
			{
				Dictionary<string, UpdateMD5Info> infos;
				if (bNew)
				{
					m_mapNewMD5Content = new Dictionary<string, UpdateMD5Info>();
					infos = m_mapNewMD5Content;

					FileStream pNewMD5File = File.Open(PathTool.ConcatDir(m_strDir, m_strNewMD5File), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					if (pNewMD5File != null)
					{
						if (pNewMD5File.Length > 0)
						{
							var pMd5Data = new byte[pNewMD5File.Length];
							pNewMD5File.Read(pMd5Data, 0, pMd5Data.Length);

							string strContent = Encoding.Default.GetString(pMd5Data);
							// Only CRLF ends a line, so a file using bare LF becomes one long
							// line; a trailing CRLF yields a last empty line whose path and hash
							// are both empty.
							string[] lineContents = strContent.Split(new string[] { "\r\n" }, StringSplitOptions.None);

							foreach (string content in lineContents)
							{
								string[] lineInfo = content.Split(' ');

								UpdateMD5Info newInfo = new UpdateMD5Info();

								// All tokens except the last form the path. Example: "Data/a b.png
								// abc123" splits into three tokens, giving path "Data/a b.png" and
								// md5 "abc123". A single-token line uses that token as both path
								// and md5.
								newInfo.path = lineInfo[0];
								if (lineInfo.Length > 2)
								{
									//中间和空格名称
									for (int i = 1; i < lineInfo.Length - 1; i++)
									{
										newInfo.path += " " + lineInfo[i];
									}
								}
								// Collapses doubled backslashes before CorrectSeparator runs, so
								// escaped Windows paths normalize the same way as plain ones.
								newInfo.path = newInfo.path.Replace("\\\\", "\\");
								newInfo.path = PathTool.CorrectSeparator(newInfo.path);
								newInfo.md5 = lineInfo[lineInfo.Length - 1];

								// 手动赋空
								newInfo.metaMD5 = string.Empty;

								// Dictionary.Add throws on a repeated path; the catch below then
								// decides the return value, and the entries added before it stay
								// in the map.
								infos.Add(newInfo.path, newInfo);
							}
						}

						pNewMD5File.Close();
						return true;
					}

					return false;
				}
				else
				{
					m_mapMD5Content = new Dictionary<string, UpdateMD5Info>();
					infos = m_mapMD5Content;

					FileStream pMD5File = File.Open(PathTool.ConcatDir(m_strDir, m_strMD5File), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					if (pMD5File != null)
					{
						if (pMD5File.Length > 0)
						{
							var pMd5Data = new byte[pMD5File.Length];
							pMD5File.Read(pMd5Data, 0, pMd5Data.Length);

							string strContent = Encoding.Default.GetString(pMd5Data);
							string[] lineContents = strContent.Split(new string[] { "\r\n" }, StringSplitOptions.None);

							foreach (string content in lineContents)
							{
								string[] lineInfo = content.Split(' ');

								UpdateMD5Info info = new UpdateMD5Info();

								info.path = lineInfo[0];
								if (lineInfo.Length > 2)
								{
									//中间和空格名称
									for (int i = 1; i < lineInfo.Length - 1; i++)
									{
										info.path += " " + lineInfo[i];
									}
								}
								info.path = info.path.Replace("\\\\", "\\");
								info.path = PathTool.CorrectSeparator(info.path);
								info.md5 = lineInfo[lineInfo.Length - 1];
								info.metaMD5 = string.Empty; //m_mapMD5Info里面不存放MetaMD5

								infos.Add(info.path, info);
							}
						}

						pMD5File.Close();
						return true;
					}

					return false;
				}
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.LogError("readMD5File: " + e.Message + " " + e.GetType());
				
				// An exception while loading the old list still counts as success; an exception on
				// the new list falls through to return false.
				if (!bNew) // 本地资源列表可以空,可以从0开始下载资源.
				{
					return true;
				}
			}

			return false;
		}

		// 遍历文件夹,记录所有文件名,及md5校验码
		protected bool enumMD5Dir()
		{
			m_mapNewMD5Content = new Dictionary<string, UpdateMD5Info>();
			m_strDir = PathTool.CorrectSeparator(PathTool.ConcatDir(m_strDir, PathTool.GetSeparaor()));

			return enumMD5Dir(m_strDir);
		}

		/// <summary>
		/// Hashes the files in strDir first, then recurses into each subdirectory depth-first; a
		/// false from any subtree stops the walk.
		/// </summary>
		protected bool enumMD5Dir(string strDir)
		{
			//检查文件
			string[] files = System.IO.Directory.GetFiles(strDir, "*.*");
			for (int i = 0; i < files.Length; i++)
			{
				UpdateMD5Info info = new UpdateMD5Info();

				info.path = PathTool.CorrectSeparator(files[i]);
				// Compares only the first m_strDir.Length characters, so relativePath is set only
				// for files whose corrected path begins with the root string.
				if (string.Compare(m_strDir, 0, info.path, 0, m_strDir.Length) == 0)
				{
					info.relativePath = info.path.Substring(m_strDir.Length);
				}
				else
				{
					info.md5 = info.path;
					UnityEngine.Debug.Log("panic file name." + info.path);
				}

				info.md5 = getMD5Value(info.path);
				info.metaMD5 = string.Empty;

				m_mapNewMD5Content.Add(info.relativePath, info);
			}

			string[] dirs = System.IO.Directory.GetDirectories(strDir);

			for (int i = 0; i < dirs.Length; i++)
			{
				if (!enumMD5Dir(dirs[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads the whole file into memory in one Read and hashes it with MD5. Each of the 16 hash
		/// bytes becomes two lowercase hex digits, giving 32 characters; a failed open throws.
		/// </summary>
		protected string getMD5Value(string strPath)
		{
			FileStream file = File.Open(strPath, FileMode.Open);
			if (file != null)
			{
				var md5File = new byte[file.Length];
				MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
				file.Read(md5File, 0, md5File.Length);
				string strMD5value = string.Empty;
				byte[] bMD5 = md5.ComputeHash(md5File);
				for (int i = 0; i < bMD5.Length; i++)
				{
					strMD5value += bMD5[i].ToString("x2").ToLower();
				}

				file.Close();
				return strMD5value;
			}

			throw new Exception("open file failed. -->" + strPath);
		}
	}
}

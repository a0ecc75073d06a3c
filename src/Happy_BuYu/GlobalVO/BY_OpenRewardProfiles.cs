/*
 * Builds a prize-page address signed with an MD5 hash and opens it in a web view. GetUrl appends
 * the query text straight after PrizeUrl1, so that property has to end with the character that
 * begins or continues a query.
 */
using System;
using UnityEngine;
using Happy_BuYu.Data;
using System.Text;
using System.Security.Cryptography;

namespace Happy_BuYu.GlobalVO
{
	public class BY_OpenRewardProfiles
	{
		public static string PrizeUrl1 { get; set; }
		public static string PrizeUrl2 { get; set; }

		//资源加载完成后再读资源管理并解析
		private static bool m_bLoadOpenReward = false;

		public static string GetUrl(int iUserId, string szToken, string szMac)
		{
			string url = PrizeUrl1;
			string userId = "" + iUserId;
			string token = "" + szToken;
			string gameId = "77";
			string privateKey = "YOUR_PRIVATE_KEY";
			string deviceMac = szMac;
			// The signed input is user id, token and key joined by underscores, hashed with MD5
			// into 16 bytes, which become 32 hex characters.
			string encStr = userId + "_" + token + "_" + privateKey;
			byte[] encode = System.Text.Encoding.UTF8.GetBytes(encStr);
			//MD5加密
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			encode = md5.ComputeHash(encode);
			//转换成字符串
			StringBuilder ret = new StringBuilder();
			for (int i = 0; i < encode.Length; i++)
			{
				ret.Append(encode[i].ToString("X2"));   //加密结果"X2"为大写,"x2"为小写  
			}            
			// "X2" gives uppercase hex, lowered here so the signature is lowercase.
			string encrypt = ret.ToString().ToLower();//小写
			StringBuilder res = new StringBuilder();
			res.Append(url);
			res.Append("userId="); res.Append(userId);
			res.Append("&token="); res.Append(token);
			res.Append("&gameId="); res.Append(gameId);
			res.Append("&encrypt="); res.Append(encrypt);
			res.Append("&deviceMac="); res.Append(deviceMac);
			return res.ToString();
		}

		public static void ShowReward(int iUserID, string szUserToken)
		{
			// The device MAC from PlatformAPI goes into the signed address; PrizeUrl2 is passed to
			// the web view as a second address.
			string url = GetUrl(iUserID, szUserToken, PlatformAPI.GetMacAddress());
			HappyWebView.OpenWebView(url,PrizeUrl2, "奖品", "1");
			Debug.LogError(PrizeUrl2);
		}
	}
}

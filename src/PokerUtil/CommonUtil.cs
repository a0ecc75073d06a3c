/*
 * Platform checks read from Application.platform, each returning true for a fixed set of runtime
 * platforms.
 */
using UnityEngine;

namespace PokerUtil
{
	/// <summary>
	/// 共通工具類
	/// </summary>
	public class CommonUtil{
		
		
		public static bool IsMobileVersion()
		{
			// The Windows and macOS editors count as mobile here and also pass
			// IsMouseClickPlatform, so both checks are true in the editors.
			return Application.platform == RuntimePlatform.Android
					|| Application.platform == RuntimePlatform.IPhonePlayer
					|| Application.platform == RuntimePlatform.WindowsEditor
					|| Application.platform == RuntimePlatform.OSXEditor;
		}
		
		
		
		public static bool IsMouseClickPlatform()
		{
			return Application.platform == RuntimePlatform.WindowsPlayer
					|| Application.platform == RuntimePlatform.WindowsEditor
					|| Application.platform == RuntimePlatform.OSXEditor;
		}
		
		
		
		public static bool IsAndroidMobile()
		{
			return Application.platform == RuntimePlatform.Android ;
		}
		
	}
	
	
	
	
}

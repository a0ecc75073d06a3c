/*
 * Wraps Unity's console logging and prefixes each message with its level tag.
 */
using UnityEngine;
using Utilities;
using NetComm.GameLogic;
namespace Utilities
{
	public class Logger
	{
		public Logger ()
		{
		}

        public static void LogDebug(string strLog)
        {
            // Debug-level lines are printed only in the macOS or Windows editor and are dropped in
            // players.
            if (Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsEditor)
            {
                Debug.Log("(logDebug) " + strLog);
            }
        }

		public static void Log (string strLog)
		{
			Debug.Log ("(log) " + strLog);
		}
		
		public static void LogError (string strLog)
		{
            Debug.LogError("(logError) " + strLog);
		}

        public static void LogWarning(string strLog)
        {
            Debug.LogWarning("(logWarning) " + strLog);
        }
	}
}

/*
 * Appends text lines to a clock.log file and deletes that file on request, writing any caught file
 * error to the Unity console instead of throwing. Log goes through the private DoLog and CleanLog
 * calls File.Delete, and both get their path from GetLogFilePath, so they act on the same file.
 */
using UnityEngine;
using System.IO;

public class FileLog
{
	public static void Log (string log)
	{
		try
		{
			DoLog (log);
		}
		catch (IOException e)
		{
			Debug.Log (e.ToString ());
		}
		catch (System.UnauthorizedAccessException e)
		{
			Debug.Log (e.ToString ());
		}
	}
	
	public static void CleanLog ()
	{
		try
		{
			if (File.Exists (GetLogFilePath ()))
				File.Delete (GetLogFilePath ());
		}
		catch (IOException e)
		{
			Debug.Log (e.ToString ());
		}
	}
	
	private static void DoLog (string log)
	{
		FileStream fs = null;
		string path = GetLogFilePath ();
		if (File.Exists (path))
			fs = new FileStream (path, FileMode.Append);
		else
			fs = File.Create (path);
		
		if (fs == null)
		{
			return;
		}
		
		StreamWriter sw = new StreamWriter (fs);
		sw.WriteLine (log);
		sw.Close ();
		fs.Close ();
	}
	
	/// <summary>
	/// On iOS and Android the file goes under persistentDataPath; on every other platform it sits
	/// under dataPath.
	/// </summary>
	private static string GetLogFilePath ()
	{
		string path = string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/clock.log";
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath + "/clock.log";
		}
		else
		{
			path = Application.dataPath + "/clock.log";
		}	
		return path;
	}
}

using UnityEngine;
using System;

/// <summary>
/// 時間関係Util
/// </summary>
public class TimeUtil {
	
	/// <summary>
	/// 2つの時間差を返す
	/// </summary>
	public static long differenceTime(DateTime beforeTime, DateTime afterTime){
		// Gives milliseconds from beforeTime to afterTime, negative when afterTime is earlier.
		// Halves round away from zero, so 1.5 ms becomes 2 and -1.5 ms becomes -2.
		return (long) Math.Round((afterTime - beforeTime).TotalMilliseconds, MidpointRounding.AwayFromZero);
	}
}

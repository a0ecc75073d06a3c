/*
 * Packs three dictionaries of fish tracks, keyed by int, into six int lists on a Unity
 * ScriptableObject so they can be saved as an asset, and rebuilds the dictionaries from those
 * lists. Each group has a header list and a data list. A header holds one int per track, with the
 * key in the high 16 bits and the point count in the low 16. Data holds two ints per point: both
 * coordinates as offset 16-bit fixed-point values, then the angle times 1000. Decompression reads
 * each data list strictly in header order, so the lists must stay as Compression wrote them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Happy_BuYu.Game;


public class FishTrackData : ScriptableObject
{
	/// <summary>
	/// Header list for the first (big) group: one entry per track, key &lt;&lt; 16 | point count,
	/// in the dictionary's enumeration order.
	/// </summary>
	public List<int> m_lisTrackAndSize1 = new List<int>();
	/// <summary>
	/// Data for the first group: two ints per point, so its length is twice the sum of the header
	/// counts.
	/// </summary>
	public List<int> m_lisdata1 = new List<int> ();
	/// <summary>
	/// The second (small) and third (grampus) groups use the same layout in their own pair of
	/// lists.
	/// </summary>
	public List<int> m_lisTrackAndSize2 = new List<int>();
	public List<int> m_lisdata2 = new List<int> ();
	public List<int> m_lisTrackAndSize3 = new List<int>();
	public List<int> m_lisdata3 = new List<int> ();
	
	//保存轨迹文件，四个字节里2个字节是int值，2个字节是float值，轨迹点是float值
	public bool Compression(ref Dictionary<int,VectorTrackInfo> big,ref Dictionary<int,VectorTrackInfo> small,ref Dictionary<int,VectorTrackInfo> grampus) {

		// All six lists are cleared first, so each call replaces the stored data. If a key or
		// count exceeds 0xFFFF the method returns false at once, and the lists hold only what was
		// packed up to that track.
		m_lisTrackAndSize1.Clear();
		m_lisdata1.Clear();
		m_lisTrackAndSize2.Clear();
		m_lisdata2.Clear();
		m_lisTrackAndSize3.Clear();
		m_lisdata3.Clear();

		// Sum1 counts points and Sum2 adds the fixed-point x, y and angle ints. Decompression logs
		// the same two figures, so a round trip can be compared group by group.
		long Sum1 = 0;
		long Sum2 = 0;
		foreach(KeyValuePair<int,VectorTrackInfo> ele in big)
		{
			if(ele.Key > 0xFFFF || ele.Value.vTrackPoint.Count > 0xFFFF)
			{
				Debug.LogError("1Number Too Big key:" + ele.Key +" count:"+ele.Value.vTrackPoint.Count);
				return false;
			}
			// A key and a count that both fit in 16 bits share one int; for example, key 3 with
			// 120 points gives 0x00030078.
			int tmpkeyCount = ele.Key << 16;
			tmpkeyCount |= ele.Value.vTrackPoint.Count;

			Sum1 += ele.Value.vTrackPoint.Count;

			m_lisTrackAndSize1.Add(tmpkeyCount);

			foreach (TrackPointDef trackPoint in ele.Value.vTrackPoint) {
				//检测坐标值大小
				int iFixedPointX =  (int)(trackPoint.iX * 1000);
				int iFixedPointY =  (int)(trackPoint.iY * 1000);

				//图片有角度的偏移，有可能超过7像素（1920）*3.58最大3258=0xCBA
				if(!(iFixedPointX >= -32768   && iFixedPointX <= 32767 && iFixedPointY >= -32768   && iFixedPointY <= 32767)) 
				{
					// An out-of-range point is only logged here; the loop still packs it and
					// carries on.
					Debug.LogError("Error: Value is too big x:" + trackPoint.iX + " y:" + trackPoint.iY );
				}
				// Adding 32768 moves the signed range -32768..32767 to 0..65535 so it fits an
				// unsigned 16-bit half. For example, x = 1.5 gives 1500 and then 34268 (0x85DC),
				// and y = -0.25 gives -250 and then 32518 (0x7F06), so the packed point is
				// 0x85DC7F06.
				ushort uX = (ushort)( iFixedPointX  + 32768);
				ushort uY = (ushort)( iFixedPointY  + 32768);
				int tmpPoint =  uX;
				tmpPoint <<= 16;
				tmpPoint |= uY;

				m_lisdata1.Add(tmpPoint);

				// The angle takes a whole int of its own, also scaled by 1000 and truncated toward
				// zero, so 1.2345 is stored as 1234.
				int tmpAngle = (int)(trackPoint.dAngleValue * 1000);
				m_lisdata1.Add(tmpAngle);

				Sum2 += iFixedPointX;
				Sum2 += iFixedPointY;
				Sum2 += tmpAngle;
			}

		}
		Debug.Log("Data Check1 size:" + big.Count+ " sum1:"+Sum1+" sum2:"+Sum2);

		Sum1 = 0;
		Sum2 = 0;
		// Same packing as the first group, written into the second pair of lists.
		foreach(KeyValuePair<int,VectorTrackInfo> ele in small)
		{
			if(ele.Key > 0xFFFF || ele.Value.vTrackPoint.Count > 0xFFFF)
			{
				Debug.LogError("2Number Too Big key:" + ele.Key +" count:"+ele.Value.vTrackPoint.Count);
				return false;
			}
			int tmpkeyCount = ele.Key << 16;
			tmpkeyCount |= ele.Value.vTrackPoint.Count;

			m_lisTrackAndSize2.Add(tmpkeyCount);
			Sum1 += ele.Value.vTrackPoint.Count;

			foreach (TrackPointDef trackPoint in ele.Value.vTrackPoint) {
				//检测坐标值大小
				int iFixedPointX =  (int)(trackPoint.iX * 1000);
				int iFixedPointY =  (int)(trackPoint.iY * 1000);

				//图片有角度的偏移，有可能超过7像素（1920）*3.58最大3258=0xCBA
				if(!(iFixedPointX >= -32768   && iFixedPointX <= 32767 && iFixedPointY >= -32768   && iFixedPointY <= 32767)) 
				{
					Debug.LogError("Error: Value is too big x:" + trackPoint.iX + " y:" + trackPoint.iY );
				}
				ushort uX = (ushort)( iFixedPointX  + 32768);
				ushort uY = (ushort)( iFixedPointY  + 32768);
				int tmpPoint =  uX;
				tmpPoint <<= 16;
				tmpPoint |= uY;

				m_lisdata2.Add(tmpPoint);

				int tmpAngle = (int)(trackPoint.dAngleValue * 1000);
				
				m_lisdata2.Add(tmpAngle);

				Sum2 += iFixedPointX;
				Sum2 += iFixedPointY;
				Sum2 += tmpAngle;
			}

		}
		Debug.Log("Data Check2 size:" + small.Count + " sum1:"+Sum1+" sum2:"+Sum2);

		Sum1 = 0;
		Sum2 = 0;
		// Same packing again, into the third pair of lists.
		foreach(KeyValuePair<int,VectorTrackInfo> ele in grampus)
		{
			if(ele.Key > 0xFFFF || ele.Value.vTrackPoint.Count > 0xFFFF)
			{
				Debug.LogError("3Number Too Big key:" + ele.Key +" count:"+ele.Value.vTrackPoint.Count);
				return false;
			}

			int tmpkeyCount = ele.Key << 16;
			tmpkeyCount |= ele.Value.vTrackPoint.Count;

			m_lisTrackAndSize3.Add(tmpkeyCount);
			Sum1 += ele.Value.vTrackPoint.Count;

			foreach (TrackPointDef trackPoint in ele.Value.vTrackPoint) {
				//检测坐标值大小
				int iFixedPointX =  (int)(trackPoint.iX * 1000);
				int iFixedPointY =  (int)(trackPoint.iY * 1000);

				//图片有角度的偏移，有可能超过7像素（1920）*3.58最大3258=0xCBA
				if(!(iFixedPointX >= -32768   && iFixedPointX <= 32767 && iFixedPointY >= -32768   && iFixedPointY <= 32767)) 
				{
					Debug.LogError("Error: Value is too big x:" + trackPoint.iX + " y:" + trackPoint.iY );
				}
				ushort uX = (ushort)( iFixedPointX  + 32768);
				ushort uY = (ushort)( iFixedPointY  + 32768);
				int tmpPoint =  uX;
				tmpPoint <<= 16;
				tmpPoint |= uY;

				m_lisdata3.Add(tmpPoint);

				int tmpAngle = (int)(trackPoint.dAngleValue * 1000);
				m_lisdata3.Add(tmpAngle);

				Sum2 += iFixedPointX;
				Sum2 += iFixedPointY;
				Sum2 += tmpAngle;
			}

		}
		Debug.Log("Data Check3 size:" + grampus.Count + " sum1:"+Sum1+" sum2:"+Sum2);

		return true;
	
	}

	
	/// <summary>
	/// Rebuilds tracks by walking each header list in order and consuming two data ints per point,
	/// using a running index. Tracks are added with Dictionary.Add and nothing is cleared first, so
	/// the target dictionaries must be non-null and must not already hold any stored key, or Add
	/// throws. Always returns true.
	/// </summary>
	public bool Decompression(ref Dictionary<int,VectorTrackInfo> big,ref Dictionary<int,VectorTrackInfo> small,ref Dictionary<int,VectorTrackInfo> grampus) {

		int keyInfo = 0;
		int size = 0;
		int curIndex = 0;

		long Sum1 = 0;
		long Sum2 = 0;
		for(int i = 0;i< m_lisTrackAndSize1.Count;i++)
		{
			// The right shift recovers the key and the mask recovers the point count.
			keyInfo = m_lisTrackAndSize1[i] >> 16;
			size = m_lisTrackAndSize1[i] & 0xFFFF;
			Sum1 += size;
            
            VectorTrackInfo tmpVInfo = new VectorTrackInfo();

            for (int j = 0; j < size; j++)
            {
                TrackPointDef tmpPointInfo;
                tmpPointInfo = new TrackPointDef();

                // The cast to ushort keeps only the low 16 bits, so sign extension from the shift
                // does not matter. For example, 0x85DC7F06 >> 16 is 0xFFFF85DC, which casts to
                // 34268; 34268 minus 32768 is 1500, and 1500 / 1000 is 1.5.
                ushort posX = (ushort)(m_lisdata1[curIndex] >> 16);
                // This post-increment moves curIndex onto the angle int, and the one on the angle
                // line moves it to the next point.
                ushort posY = (ushort)(m_lisdata1[curIndex++] & 0xFFFF);

                tmpPointInfo.iX = (posX - 32768) / 1000.0f;
                tmpPointInfo.iY = (posY - 32768) / 1000.0f;
                
                tmpPointInfo.dAngleValue = m_lisdata1[curIndex++] / 1000.0f;

                tmpVInfo.vTrackPoint.Add(tmpPointInfo);

				// These sums mirror Compression's: the offset-removed fixed-point values plus the
				// raw angle int, which is at curIndex-1 after the angle read.
				Sum2 += (posX - 32768);
				Sum2 += (posY - 32768);
				Sum2 += m_lisdata1[curIndex-1];
            }
            big.Add(keyInfo, tmpVInfo);

		}
		Debug.Log("Data Check1 size: sum1:"+Sum1+" sum2:"+Sum2);

		keyInfo = 0;
		size = 0;
		// The data index restarts at 0 because each group has its own data list.
		curIndex = 0;
		Sum1 = 0;
		Sum2 = 0;
		for(int i = 0;i< m_lisTrackAndSize2.Count;i++)
		{
			keyInfo = m_lisTrackAndSize2[i] >> 16;
			size = m_lisTrackAndSize2[i] & 0xFFFF;
			Sum1 += size;

			VectorTrackInfo tmpVInfo = new VectorTrackInfo();

			for(int j = 0;j < size;j++)
			{
				TrackPointDef tmpPointInfo = new TrackPointDef();

				ushort posX = (ushort)(m_lisdata2[curIndex] >> 16);
				ushort posY = (ushort)(m_lisdata2[curIndex++] & 0xFFFF);

				tmpPointInfo.iX = (posX - 32768) / 1000.0f;
				tmpPointInfo.iY = (posY - 32768) / 1000.0f;

				tmpPointInfo.dAngleValue = m_lisdata2[curIndex++] / 1000.0f;

				tmpVInfo.vTrackPoint.Add(tmpPointInfo);

				Sum2 += (posX - 32768);
				Sum2 += (posY - 32768);
				Sum2 += m_lisdata2[curIndex-1];
			}
			small.Add(keyInfo,tmpVInfo);

		}
		Debug.Log("Data Check2 size: sum1:"+Sum1+" sum2:"+Sum2);

		keyInfo = 0;
		size = 0;
		curIndex = 0;
		Sum1 = 0;
		Sum2 = 0;
		for(int i = 0;i< m_lisTrackAndSize3.Count;i++)
		{
			keyInfo = m_lisTrackAndSize3[i] >> 16;
			size = m_lisTrackAndSize3[i] & 0xFFFF;
			Sum1 += size;

			VectorTrackInfo tmpVInfo = new VectorTrackInfo();

			for(int j = 0;j < size;j++)
			{
				TrackPointDef tmpPointInfo;
                tmpPointInfo = new TrackPointDef();

				ushort posX = (ushort)(m_lisdata3[curIndex] >> 16);
				ushort posY = (ushort)(m_lisdata3[curIndex++] & 0xFFFF);
				
				tmpPointInfo.iX = (posX - 32768) / 1000.0f;
				tmpPointInfo.iY = (posY - 32768) / 1000.0f;
				
				tmpPointInfo.dAngleValue = m_lisdata3[curIndex++] / 1000.0f;

				tmpVInfo.vTrackPoint.Add(tmpPointInfo);

				Sum2 += (posX - 32768);
				Sum2 += (posY - 32768);
				Sum2 += m_lisdata3[curIndex-1];
			}
			grampus.Add(keyInfo,tmpVInfo);

		}
		Debug.Log("Data Check3 size: sum1:"+Sum1+" sum2:"+Sum2);

		return true;
	}


}

/*
 * Stores per-animation mesh vertex frames and packs them for storage. Compression flattens every
 * frame of every animation into one list and records each animation's frame count. It then rounds
 * each vertex to hundredths and packs it into one int. Decompression reverses both steps and
 * rebuilds verties. Each step clears the list it reads from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class FishAnimData : ScriptableObject
{
	public int iFishType;
	public Vector2[] uv;
	public int[] triangles;
	public int eachFrameVertieCount;

	public List<string> animNames = new List<string>();
	public List<List<Vector3[]>> verties = new List<List<Vector3[]>>();
	public List<WrapMode> wrapModes = new List<WrapMode>();
	public List<float> time = new List<float>();
	public List<Vector3> allVerties = new List<Vector3>();
	public List<int> eachAnimCount = new List<int>();
	public List<int> allComVerties = new List<int>();

	public void Compression()
	{
		for (int i = 0; i < verties.Count; i++)
		{
			eachAnimCount.Add(verties[i].Count);
			for (int j = 0; j < verties[i].Count; j++)
			{
				allVerties.AddRange(verties[i][j]);
				// This ends as the last frame's length, and Decompression slices every frame by
				// it, so all frames must have the same vertex count.
				eachFrameVertieCount = verties[i][j].Length;
			}
		}
		verties.Clear();
		foreach (Vector3 vertex in allVerties)
		{
			int x = vertex.x < 0f ? 1024 : 0;
			x |= (int)((Mathf.Abs(vertex.x) + 0.005f) * 100f);
			int y = vertex.y < 0f ? 1024 : 0;
			y |= (int)((Mathf.Abs(vertex.y) + 0.005f) * 100f);
			int z = vertex.z < 0f ? 512 : 0;
			z |= (int)((Mathf.Abs(vertex.z) + 0.005f) * 100f);
			// x and y each get 11 bits (sign at 1024, ten bits of magnitude) and z gets 10 (sign
			// at 512); for example, (1.23, -0.5, 0.1) packs x=123, y=1074 and z=10.
			allComVerties.Add(x << 21 | y << 10 | z);
		}
		allVerties.Clear();
	}

	public void Decompression()
	{
		if (allComVerties.Count == 0)
		{
			return;
		}
		foreach (int packed in allComVerties)
		{
			int xBits = packed >> 21;
			int x = xBits & 1023;
			if ((xBits & 1024) > 0)
			{
				x = -x;
			}
			int yBits = (packed >> 10) & 2047;
			int y = yBits & 1023;
			if (yBits >> 10 == 1)
			{
				y = -y;
			}
			int zBits = packed & 1023;
			int z = zBits & 511;
			if (zBits >> 9 == 1)
			{
				z = -z;
			}
			allVerties.Add(new Vector3(x / 100f, y / 100f, z / 100f));
		}
		allComVerties.Clear();
		int offset = 0;
		for (int i = 0; i < eachAnimCount.Count; i++)
		{
			verties.Add(new List<Vector3[]>());
			for (int j = 0; j < eachAnimCount[i]; j++)
			{
				verties[i].Add(allVerties.GetRange(offset, eachFrameVertieCount).ToArray());
				offset += eachFrameVertieCount;
			}
		}
		allVerties.Clear();
	}
}

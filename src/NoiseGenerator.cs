/*
 * Produces chunk noise through native functions from the NativeOperate library. The object keeps a
 * seeded permutation table plus octave, zoom and sample-rate settings. The constructor used
 * decides whether Noise calls the 2D or the 3D native routine, and both routines fill the caller's
 * float array for the given chunk.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class NoiseGenerator
{
	private enum NoiseType
	{
		TwoD,
		ThreeD
	}

	/// <summary>
	/// 512 entries: the 256-entry shuffle stored twice, so index i and index i + 256 hold the same
	/// value.
	/// </summary>
	private int[] noisePermutations;

	private int octaves = 1;

	private int sampleRate = 1;

	private NoiseType type;

	private Vector3 zoom = Vector3.one;

	public NoiseGenerator(int seed, int octaves, Vector2 zoom, int sampleRate)
	{
		this.octaves = octaves;
		// The Vector2 becomes a Vector3 with z equal to 0. In 2D mode only x and y are used.
		this.zoom = zoom;
		this.sampleRate = sampleRate;
		type = NoiseType.TwoD;
		InitializePermutations(seed);
	}

	public NoiseGenerator(int seed, int octaves, Vector3 zoom, int sampleRate)
	{
		this.octaves = octaves;
		this.zoom = zoom;
		this.sampleRate = sampleRate;
		type = NoiseType.ThreeD;
		InitializePermutations(seed);
	}

	[DllImport("NativeOperate")]
	private static extern void Generate3DNoise(int chunkX, int chunkZ, int octaves, float zoomX, float zoomY, float zoomZ, int sampleRate, float[] noiseArray, int[] noisePermutations);

	[DllImport("NativeOperate")]
	private static extern void GenerateNoise(int chunkX, int chunkZ, int octaves, float zoomX, float zoomZ, int sampleRate, float[] noiseArray, int[] noisePermutations);

	/// <summary>
	/// Widens each float to a double and writes 9 bytes per value: a length byte (8), then the
	/// double's 8 bytes from BitConverter.
	/// </summary>
	private byte[] GetArrayBytes(float[] noiseArray)
	{
		List<byte> list = new List<byte>();
		for (int i = 0; i < noiseArray.Length; i++)
		{
			double value = noiseArray[i];
			byte[] array = BitConverter.GetBytes(value);
			byte b = (byte)array.Length;
			list.Add(b);
			for (int j = 0; j < array.Length; j++)
			{
				list.Add(array[j]);
			}
		}
		return list.ToArray();
	}

	private void InitializePermutations(int seed)
	{
		// The same seed always gives the same table, so the same seed produces the same noise.
		System.Random random = new System.Random(seed);
		noisePermutations = new int[512];
		int[] array = new int[256];
		for (int i = 0; i < 256; i++)
		{
			array[i] = i;
		}
		// random.Next(last) returns 0 to last-1, so an element never swaps with itself during the
		// shuffle.
		for (int last = 255; last >= 0; last--)
		{
			int swapIndex = random.Next(last);
			int swapped = array[last];
			array[last] = array[swapIndex];
			array[swapIndex] = swapped;
		}
		for (int j = 0; j < 256; j++)
		{
			noisePermutations[j] = array[j];
			noisePermutations[j + 256] = array[j];
		}
	}

	public void Noise(int chunkX, int chunkZ, float[] noiseArray)
	{
		if (type == NoiseType.TwoD)
		{
			// In 2D mode, zoom.y is passed as the native zoomZ argument.
			GenerateNoise(chunkX, chunkZ, octaves, zoom.x, zoom.y, sampleRate, noiseArray, noisePermutations);
		}
		else
		{
			Generate3DNoise(chunkX, chunkZ, octaves, zoom.x, zoom.y, zoom.z, sampleRate, noiseArray, noisePermutations);
		}
	}
}

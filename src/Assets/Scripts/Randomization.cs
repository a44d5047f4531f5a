/*
 * Extension helpers that draw random elements from arrays. A set of distinct picks comes from
 * shuffling the index sequence 0..max-1 and keeping its first count entries.
 */
using System;
using UnityEngine;

public static class Randomizing
{
	public static T PickRandom<T>(this T[] all)
	{
		// With int arguments, Random.Range excludes the upper bound, so the index stays within
		// 0..Length-1.
		return all[UnityEngine.Random.Range(0, all.Length)];
	}
	public static T[] PickRandom<T>(this T[] all, int count)
	{
		var indices = PickRandomIndices(count, all.Length);
		T[] result = new T[count];
		while (count-- > 0)
			result[count] = all[indices[count]];
		return result;
	}
	public static T[] PickIndices<T>(this T[] all, int[] selection)
	{
		int c = selection.Length;
		T[] result = new T[c];
		while (c-- > 0)
			result[c] = all[selection[c]];
		return result;
	}

	public static int[] PickRandomIndices(int count, int max)
	{
		var indices = MakeSequence(max);
		Shuffle(ref indices);
		Array.Resize(ref indices, count);
		return indices;
	}

	public static int[] MakeSequence(int max)
	{
		var result = new int[max];
		int i = max;
		while (i-- > 0)
			result[i] = i;
		return result;
	}

	public static void Shuffle<T>(ref T[] a, int steps = 1000)
	{
		int i = steps;
		// Shuffles by swapping steps random pairs in place; SwapElements leaves a pair with equal
		// indices as it is.
		while (i-- > 0)
			SwapElements(ref a, UnityEngine.Random.Range(0, a.Length), UnityEngine.Random.Range(0, a.Length));
	}

	public static void SwapElements<T>(ref T[] a, int i1, int i2)
	{
		if (i1 == i2)
			return;

		var tmp = a[i1];
		a[i1] = a[i2];
		a[i2] = tmp;
	}
}

using UnityEngine;

public static class MathUitl
{
	/// <summary>
	/// Every integer from min to max inclusive, once each, in random order (Fisher-Yates).
	/// </summary>
	public static int[] BuildRandomSequence(int min, int max)
	{
		int[] seq = new int[max - min + 1];
		for (int i = 0; i < seq.Length; i++)
		{
			seq[i] = min + i;
		}
		for (int i = seq.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int t = seq[i];
			seq[i] = seq[j];
			seq[j] = t;
		}
		return seq;
	}

	public static string getSceenWidthAndHeight()
	{
		return "screen " + Screen.width + "x" + Screen.height;
	}
}

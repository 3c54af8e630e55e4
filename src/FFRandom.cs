/***********************************************
 * FFRandom
 * 
 * Static class that has seeded random results (FFRandom.RandomRange)
***********************************************/
using UnityEngine;

public class FFRandom
{
	/// <summary>
	/// Random generator
	/// </summary>
	private static float Random(int x, int z, int lSeed)
	{
		int lHash = mix(x, lSeed, z);
		lHash = mix(x, lHash, z);
		// Scales the mixed integer to a fraction of int.MaxValue and takes its absolute value, so
		// the result is about 0..1.
		return Mathf.Abs(lHash / (float)int.MaxValue);
	}

	/// <summary>Gets a random number in the range.</summary>
	/// <param name="lMin">The min value included in the range.</param>
	/// <param name="lMax">The max value included in the range.</param>
	/// <returns>A random number between min and max.</returns>
	public static float RandomRange(int x, int z, int lSeed, float lMin, float lMax)
	{
		float lRange = lMax - lMin;
		float lRoll = Random(x, z, lSeed);
		return ((lRoll * lRange) + lMin);
	}

	/// <summary>Gets a random number in the range.</summary>
	/// <param name="lMin">The min value included in the range.</param>
	/// <param name="lMax">The max value included in the range.</param>
	/// <returns>A random number between min and max.</returns>
	public static int RandomRange(int x, int z, int lSeed, int lMin, int lMax)
	{
		float lRange = lMax - lMin;
		float lRoll = Random(x, z, lSeed);
		// The cast truncates, so lMax is reached only when the raw value is exactly 1; with 0..10
		// a raw value of 0.95 gives 9.
		return (int)(lRoll * lRange + lMin);
	}

	/// <summary>
	/// Shift binds tighter than XOR in C#, so each line XORs with the shifted value; changing any
	/// shift or order changes every seeded result.
	/// </summary>
	private static int mix(int a, int b, int c)
	{
		a = a - b;
		a = a - c;
		a = a ^ c >> 13;
		b = b - c;
		b = b - a;
		b = b ^ a << 8;
		c = c - a;
		c = c - b;
		c = c ^ b >> 13;
		a = a - b;
		a = a - c;
		a = a ^ c >> 12;
		b = b - c;
		b = b - a;
		b = b ^ a << 16;
		c = c - a;
		c = c - b;
		c = c ^ b >> 5;
		a = a - b;
		a = a - c;
		a = a ^ c >> 3;
		b = b - c;
		b = b - a;
		b = b ^ a << 10;
		c = c - a;
		c = c - b;
		c = c ^ b >> 15;
		return c;
	}
}

using System.Linq;
using UnityEngine;

/// <summary>
/// Small maths and formatting helpers.
/// </summary>
public static class Mathd
{
	/// <summary>
	/// PowersOf2[n] is the single-bit value of bit n, the inverse of Log2Lookup.
	/// </summary>
	public static int[] PowersOf2 = Enumerable.Range(0, 31).Select(n => 1 << n).ToArray();

	/// <summary>
	/// The vector with its height dropped, for distances measured on the ground.
	/// </summary>
	public static Vector3 GroundVect(Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	/// <summary>
	/// The bit number of a single-bit value (8 gives 3), or -1 for 0.
	/// </summary>
	public static int Log2Lookup(int value)
	{
		if(value == 0)
			return -1;

		int bit = 0;
		while((value >>= 1) != 0)
			bit++;

		return bit;
	}

	public static string IntAsThreeDigitString(this int i)
	{
		return i.ToString("000");
	}

	public static string IntAsFourDigitString(this int i)
	{
		return i.ToString("0000");
	}
}

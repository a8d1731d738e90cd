/*
 * Static helpers: the lowercase hex MD5 digest of a string's UTF-8 bytes, and listing or picking
 * at random an enum type's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class Utility
{
	public static readonly bool isTestFlight = false;

	public static string MD5(string input)
	{
		var hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
		return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
	}

	public static IEnumerable<T> EnumEnumerable<T>()
	{
		return Enum.GetValues(typeof(T)).Cast<T>();
	}

	public static T RandomEnum<T>()
	{
		var values = Enum.GetValues(typeof(T));
		// The int overload of Range excludes its maximum, so each index from 0 to Length - 1 is
		// equally likely.
		return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
	}
}

/*
 * Collection helpers; the random ones draw from UnityEngine.Random, so they follow its seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class CollectionExtension
{
	public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
	{
		return collection == null || !collection.Any();
	}

	public static bool IsEmpty<T>(this IEnumerable<T> collection)
	{
		return !collection.Any();
	}

	/// <summary>
	/// Empty input gives default(T). The collection is enumerated twice, once to count it and once
	/// to reach the index.
	/// </summary>
	public static T RandomOne<T>(this IEnumerable<T> collection)
	{
		var count = collection.Count();
		if (count == 0)
		{
			return default(T);
		}
		return collection.ElementAt(UnityEngine.Random.Range(0, count));
	}

	public static void Shuffle<T>(this IList<T> list)
	{
		// Fisher-Yates from the end: integer Range excludes its max, so j falls in 0..i and every
		// order is equally likely.
		for (var i = list.Count - 1; i > 0; i--)
		{
			var j = UnityEngine.Random.Range(0, i + 1);
			var temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
	{
		foreach (var item in collection)
		{
			action(item);
		}
	}

	public static string ToString<T>(this IEnumerable<T> collection, string separator)
	{
		return string.Join(separator, collection);
	}

	public static IEnumerable<V> SelectValues<K, V>(this IDictionary<K, V> dictionary)
	{
		return dictionary.Values;
	}

	public static V ValueAtOrDefault<K, V>(this IDictionary<K, V> dictionary, K key)
	{
		V value;
		// A missing key yields default(V) rather than throwing.
		return dictionary.TryGetValue(key, out value) ? value : default(V);
	}
}

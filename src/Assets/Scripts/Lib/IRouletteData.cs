/*
 * Lists each key round(probability × size) times, e.g. 0.25 with size 20 gives 5 copies, so a
 * uniform pick from the list acts as a weighted draw.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IRouletteData
{
	float rouletteProbability { get; }
}

public static class RouletteExtension
{
	public static List<K> CreateRouletteList<K, V>(this IDictionary<K, V> data, int size) where V : IRouletteData
	{
		var roulette = new List<K>();
		foreach (var pair in data)
		{
			var count = Mathf.RoundToInt(pair.Value.rouletteProbability * size);
			for (var i = 0; i < count; i++)
			{
				roulette.Add(pair.Key);
			}
		}
		return roulette;
	}
}

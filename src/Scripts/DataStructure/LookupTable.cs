/*
 * A dictionary wrapper whose Lookup gives default(V) for a missing key instead of throwing. Adding
 * a key that already exists overwrites its value, and removing a missing key does nothing.
 */
using System.Collections.Generic;

public class LookupTable<K, V>
{
	readonly Dictionary<K, V> table = new Dictionary<K, V>();

	public Dictionary<K, V> Table
	{
		get { return table; }
	}

	public IEnumerable<K> ReservedKeys
	{
		get { return table.Keys; }
	}

	public V Lookup(K key)
	{
		V value;
		return table.TryGetValue(key, out value) ? value : default(V);
	}

	public void AddKeyValuePair(K key, V value)
	{
		table[key] = value;
	}

	public void RemoveKey(K key)
	{
		table.Remove(key);
	}

	public void RemoveKeys(IEnumerable<K> keys)
	{
		foreach (var key in keys)
		{
			RemoveKey(key);
		}
	}
}

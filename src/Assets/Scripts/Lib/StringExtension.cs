/*
 * String helpers: an emptiness check, enum parsing by name that throws on unknown names, and JSON
 * deserialization.
 */
using System;
using Newtonsoft.Json;

public static class StringExtension
{
	public static bool IsNullOrEmpty(this string value)
	{
		return string.IsNullOrEmpty(value);
	}

	public static T ToEnum<T>(this string value) where T : struct
	{
		return (T)Enum.Parse(typeof(T), value);
	}

	public static T DeserializeObject<T>(this string json, JsonConverter converter = null)
	{
		try
		{
			// Replace makes collections and objects read from JSON replace the ones a constructor
			// created instead of merging into them. Malformed JSON logs a warning and gives
			// default(T).
			var settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
			if (converter != null)
				settings.Converters.Add(converter);
			return JsonConvert.DeserializeObject<T>(json, settings);
		}
		catch (JsonException e)
		{
			CustomDebug.LogWarning("DeserializeObject<" + typeof(T).Name + "> failed: " + e.Message);
			return default(T);
		}
	}
}

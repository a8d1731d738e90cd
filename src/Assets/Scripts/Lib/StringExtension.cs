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
            return converter == null
                ? JsonConvert.DeserializeObject<T>(json)
                : JsonConvert.DeserializeObject<T>(json, converter);
        }
        catch (JsonException e)
        {
            CustomDebug.LogWarning("DeserializeObject<" + typeof(T).Name + "> failed: " + e.Message);
            return default(T);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads values of loaded JSON (long, double or string) as the type wanted.
/// </summary>
public static class DictionaryExtensions
{
    public static int GetInt(this IDictionary dictionary, string key)
    {
        return Convert.ToInt32(dictionary[key]);
    }

    public static long GetLong(this IDictionary dictionary, string key)
    {
        return Convert.ToInt64(dictionary[key]);
    }

    public static string GetString(this IDictionary dictionary, string key)
    {
        var value = dictionary[key];
        return value == null ? null : value.ToString();
    }

    /// <summary>
    /// Each element of the stored list as a string.
    /// </summary>
    public static IEnumerable<string> GetStringStream(this IDictionary dictionary, string key)
    {
        foreach (var item in dictionary[key] as IList)
        {
            yield return item.ToString();
        }
    }
}

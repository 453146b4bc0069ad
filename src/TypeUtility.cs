/*
 * Reflection and conversion helpers. One finds the instance members that carry a given attribute;
 * the other converts a value to a target type, with strings parsed into Vector3 by hand.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

public static class TypeUtility
{
    public static MemberInfo[] FindMembersByAttribute<T_ATTRIBUTE>(object target) where T_ATTRIBUTE : Attribute
    {
        var type = target.GetType();
        // Instance members only, public or not; statics are skipped, and the attribute check
        // includes inherited attributes.
        var members = type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        var results = new List<MemberInfo>();

        foreach (var memberInfo in members)
        {
            var attributes = memberInfo.GetCustomAttributes(typeof(T_ATTRIBUTE), true);
            if (attributes == null || attributes.Length == 0)
            {
                continue;
            }

            results.Add(memberInfo);
        }

        return results.ToArray();
    }

    public static object ConvertTo(object data, Type to)
    {
        try
        {
            // == String -> Vector3
            if (data is string && to == typeof(Vector3))
            {
                return ParseVector3(data.ToString());
            }

            return Convert.ChangeType(data, to);
        }
        catch (System.Exception e)
        {
            // Any failure is logged and null is returned, so callers get null even for value
            // types.
            Debug.LogError(e);
            return null;
        }
    }

    /// <summary>
    /// Drops the first and last characters and splits on commas, so "(1.5, 2, -3)" gives 1.5, 2 and
    /// -3. The invariant culture makes '.' the decimal mark on every device.
    /// </summary>
    private static Vector3 ParseVector3(string str)
    {
        // == (~~, ~~, ~~)
        var array = str.Substring(1, str.Length - 2).Split(',');
        var x = float.Parse(array[0], System.Globalization.CultureInfo.InvariantCulture);
        var y = float.Parse(array[1], System.Globalization.CultureInfo.InvariantCulture);
        var z = float.Parse(array[2], System.Globalization.CultureInfo.InvariantCulture);
        return new Vector3(x, y, z);
    }
}

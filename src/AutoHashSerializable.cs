using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Saves the members marked with [AutoHash] into a hash keyed by member name, and reads them back.
/// A Vector3 is stored as its string.
/// </summary>
public class AutoHashSerializable
{
    public object ToHash()
    {
        var hash = new Hashtable();
        foreach (var member in TypeUtility.FindMembersByAttribute<AutoHashAttribute>(this))
        {
            var value = GetValue(member);
            hash.Add(member.Name, value is Vector3 ? value.ToString() : value);
        }
        return hash;
    }

    public void LoadHash(IDictionary hash)
    {
        foreach (var member in TypeUtility.FindMembersByAttribute<AutoHashAttribute>(this))
        {
            if (hash.Contains(member.Name))
            {
                SetValue(member, hash[member.Name]);
            }
        }
    }

    private object GetValue(MemberInfo member)
    {
        var field = member as FieldInfo;
        return field != null ? field.GetValue(this) : ((PropertyInfo)member).GetValue(this, null);
    }

    private void SetValue(MemberInfo member, object data)
    {
        var field = member as FieldInfo;
        if (field != null)
        {
            field.SetValue(this, TypeUtility.ConvertTo(data, field.FieldType));
        }
        else
        {
            var property = (PropertyInfo)member;
            property.SetValue(this, TypeUtility.ConvertTo(data, property.PropertyType), null);
        }
    }
}

using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Saves the fields marked with [AutoHash] into a hash keyed by field name, and reads them back.
/// A Vector3 is stored as its string.
/// </summary>
public class AutoHashSerializable
{
    public object ToHash()
    {
        var hash = new Hashtable();
        foreach (FieldInfo field in TypeUtility.FindMembersByAttribute<AutoHashAttribute>(this))
        {
            var value = field.GetValue(this);
            hash.Add(field.Name, value is Vector3 ? value.ToString() : value);
        }
        return hash;
    }

    public void LoadHash(IDictionary hash)
    {
        foreach (FieldInfo field in TypeUtility.FindMembersByAttribute<AutoHashAttribute>(this))
        {
            field.SetValue(this, TypeUtility.ConvertTo(hash[field.Name], field.FieldType));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every character asset under Resources/Metadatas.
/// </summary>
public static class Metadatas
{
    private static CharacterMetadata[] _metadatas;

    /// <summary>
    /// Reads the assets once; force reads them again.
    /// </summary>
    public static void Load(bool force)
    {
        if (_metadatas != null && !force)
        {
            return;
        }
        _metadatas = Resources.LoadAll<CharacterMetadata>("Metadatas");
    }

    /// <summary>
    /// The metadata of exactly type T.
    /// </summary>
    public static IEnumerable<T> GetMetadatas<T>() where T : CharacterMetadata
    {
        return _metadatas.Where(m => m.GetType() == typeof(T)).Cast<T>();
    }

    /// <summary>
    /// The metadata of type T and its subclasses.
    /// </summary>
    public static IEnumerable<T> SeekAssignables<T>() where T : CharacterMetadata
    {
        return _metadatas.OfType<T>();
    }
}

using UnityEngine;

/// <summary>
/// Picks one element at random, each with the same chance.
/// </summary>
public class Lottery
{
    /// <summary>
    /// The default value (null) for an empty array.
    /// </summary>
    public T ChooseOne<T>(T[] items)
    {
        if (items.Length == 0)
        {
            return default(T);
        }
        return items[Random.Range(0, items.Length)];
    }
}

using UnityEngine;

/// <summary>
/// An item lying on (or flying onto) the home field.
/// </summary>
public class FieldItem : MonoBehaviour
{
    public bool isTreasureChest;
}

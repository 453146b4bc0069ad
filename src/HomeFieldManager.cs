using UnityEngine;

/// <summary>
/// Holds the home field.
/// </summary>
public class HomeFieldManager : MonoBehaviour
{
    public HomeField field;
}

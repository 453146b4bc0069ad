using UnityEngine;

/// <summary>
/// A place on the dish table; dish is null when it is empty (or the dish was eaten).
/// </summary>
public class DishHolder : MonoBehaviour
{
    public GameObject dish;
}

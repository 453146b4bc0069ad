using UnityEngine;

/// <summary>
/// Marks the cologne confirm dialog; its buttons do their own work.
/// </summary>
public class ConfirmDialog : MonoBehaviour
{
}

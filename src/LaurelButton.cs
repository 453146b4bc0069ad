using UnityEngine;

/// <summary>
/// Home's touch surface; the tutorial and the level-up switch it off and on with enabled.
/// </summary>
public class LaurelButton : MonoBehaviour
{
}

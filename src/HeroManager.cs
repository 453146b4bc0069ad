using UnityEngine;

/// <summary>
/// Holds the hero of the home field.
/// </summary>
public class HeroManager : MonoBehaviour
{
    public Hero hero;
}

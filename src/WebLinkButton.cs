using UnityEngine;

/// <summary>
/// A button that links to a web page.
/// </summary>
public class WebLinkButton : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Opens its url when clicked.
/// </summary>
public class WebLinkButton : MonoBehaviour
{
    public string url;

    void OnClick()
    {
        Application.OpenURL(url);
    }
}

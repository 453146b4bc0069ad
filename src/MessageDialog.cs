using System;
using UnityEngine;

/// <summary>
/// A title and a message; a click closes it and raises onClose.
/// </summary>
public class MessageDialog : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel bodyLabel;

    public event Action onClose;

    public string title { get { return titleLabel.text; } set { titleLabel.text = value; } }

    public string body { get { return bodyLabel.text; } set { bodyLabel.text = value; } }

    void OnClick()
    {
        if (onClose != null)
        {
            onClose();
        }
        Destroy(gameObject);
    }
}

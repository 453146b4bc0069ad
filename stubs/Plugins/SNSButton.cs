// Stand-in for the SNS share button plug-in: on OnClick raises onPosting, logs the post and reports success.
using System;
using UnityEngine;

public class SNSButton : MonoBehaviour
{
    public event EventHandler onPosting;
    public Action OnPostSucceded;
    public Action OnPostFailed;
    public Texture2D texture;
    public string message;

    void OnClick()
    {
        if (onPosting != null) onPosting(this, EventArgs.Empty);
        Debug.Log("SNS post: " + message + (texture != null ? " (with image)" : " (no image)"));
        if (OnPostSucceded != null) OnPostSucceded();
    }
}

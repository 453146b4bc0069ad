// Stand-in for the native review-request dialog plug-in: answers at once with `response` (host-settable, default Remind).
using System;
using UnityEngine;

[Serializable]
public class ReviewRequestContext
{
    public string title, message, rate, remind, decline;
}

public static class ReviewRequestWindow
{
    public enum UserResponse { Rate, Remind, Decline }

    public static UserResponse response = UserResponse.Remind;

    public static void Show(ReviewRequestContext context, Action<UserResponse> onClose)
    {
        Debug.Log("Review request: " + context.title + " / " + context.message + " -> " + response);
        onClose(response);
    }

    public static void Show(Action<UserResponse> onClose)
    {
        Debug.Log("Review request -> " + response);
        onClose(response);
    }
}

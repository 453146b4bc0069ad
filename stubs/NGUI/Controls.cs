// Replacement for the NGUI UI kit: progress bar and slider values, UIAnchor and UISpriteAnimation.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    /// <summary>Between 0 and 1.</summary>
    public float value = 1f;
}

public class UISlider : UIProgressBar
{
}

/// <summary>When run, puts its object on a side (or the centre) of the container widget, then turns itself off.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Side side = Side.Center;
    public UIWidget container;

    void Update()
    {
        if (container != null)
        {
            var c = container.worldCorners;
            string s = side.ToString();
            float x = s.Contains("Left") ? c[0].x : s.Contains("Right") ? c[2].x : (c[0].x + c[2].x) * 0.5f;
            float y = s.Contains("Bottom") ? c[0].y : s.Contains("Top") ? c[2].y : (c[0].y + c[2].y) * 0.5f;
            transform.position = new Vector3(x, y, transform.position.z);
        }
        enabled = false;
    }
}

/// <summary>Sprite frame animation; its only caller switches it off, so it holds no frames.</summary>
public class UISpriteAnimation : MonoBehaviour
{
}

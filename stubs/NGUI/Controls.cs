// Replacement for the NGUI UI kit: progress bar and slider values, UIAnchor and UISpriteAnimation.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    /// <summary>Between 0 and 1.</summary>
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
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

/// <summary>Steps the sprite on its object through the atlas sprites named namePrefix..., framesPerSecond a second.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;

    float time;
    int index;

    void Update()
    {
        var sprite = GetComponent<UISprite>();
        if (sprite == null || sprite.atlas == null || framesPerSecond <= 0) return;
        List<string> frames = sprite.atlas.GetListOfSprites().FindAll(n => n.StartsWith(namePrefix));
        if (frames.Count == 0) return;
        time += Time.deltaTime;
        for (; time >= 1f / framesPerSecond; time -= 1f / framesPerSecond)
        {
            if (index + 1 < frames.Count) index++;
            else if (loop) index = 0;
            else enabled = false;
        }
        sprite.spriteName = frames[System.Math.Min(index, frames.Count - 1)];
    }
}

// Replacement for the NGUI UI kit: widgets (label, sprite, texture), panel, root and atlas keep their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of every widget: colour, depth and a size centred on the transform.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right in local space.</summary>
    public Vector3[] localCorners
    {
        get
        {
            float x = width * 0.5f, y = height * 0.5f;
            return new Vector3[] { new Vector3(-x, -y, 0f), new Vector3(-x, y, 0f), new Vector3(x, y, 0f), new Vector3(x, -y, 0f) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            var corners = localCorners;
            for (int i = 0; i < 4; i++) corners[i] = transform.TransformPoint(corners[i]);
            return corners;
        }
    }

    public Vector3 worldCenter
    {
        get { return transform.TransformPoint(Vector3.zero); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    /// <summary>Takes the size of the current sprite in the atlas.</summary>
    public void MakePixelPerfect()
    {
        var data = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (data != null)
        {
            width = data.width;
            height = data.height;
        }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

    /// <summary>Takes the size of the texture.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }

    /// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
    public void Update()
    {
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
}

public class UIRoot : MonoBehaviour
{
}

/// <summary>Sprite atlas asset: the names (and sizes) of its sprites.</summary>
public class UIAtlas : ScriptableObject
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string spriteName)
    {
        return spriteList.Find(s => s.name == spriteName);
    }
}

[System.Serializable]
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

// Replacement for the NGUI UI kit: UIGrid lays its children out in rows; UIScrollView moves back to where it started.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    /// <summary>Cells per row; 0 puts every child in one row.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>The children of the grid, in order.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

    public void AddChild(Transform child)
    {
        child.parent = transform;
        Reposition();
    }

    /// <summary>Takes the child out of the grid and lays out the rest.</summary>
    public void RemoveChild(Transform child)
    {
        child.parent = null;
        Reposition();
    }

    /// <summary>Child i goes to column i % maxPerLine, row i / maxPerLine, rows going down.</summary>
    public void Reposition()
    {
        var children = GetChildList();
        int perLine = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        for (int i = 0; i < children.Count; i++)
        {
            var z = children[i].localPosition.z;
            children[i].localPosition = new Vector3(i % perLine * cellWidth, -(i / perLine) * cellHeight, z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 start;

    void Awake()
    {
        start = transform.localPosition;
    }

    /// <summary>Scrolls back to the start: the view's first position.</summary>
    public void ResetPosition()
    {
        transform.localPosition = start;
    }
}

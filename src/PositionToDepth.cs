using UnityEngine;

/// <summary>
/// Sets the widget's depth from its height on screen: the lower, the nearer the front.
/// </summary>
public class PositionToDepth : MonoBehaviour
{
    private UIWidget _widget;

    void Awake()
    {
        _widget = GetComponent<UIWidget>();
    }

    void Update()
    {
        _widget.depth = -Mathf.RoundToInt(transform.position.y);
    }
}

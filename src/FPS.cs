using UnityEngine;

/// <summary>
/// Measures the frame rate while enabled, over half-second spans.
/// </summary>
public class FPS : MonoBehaviour
{
    private const float Span = 0.5f;

    public float fps;

    private int _frames;
    private float _time;

    void OnEnable()
    {
        _frames = 0;
        _time = 0f;
    }

    void Update()
    {
        _frames++;
        _time += Time.deltaTime;
        if (_time >= Span)
        {
            fps = _frames / _time;
            _frames = 0;
            _time = 0f;
        }
    }
}

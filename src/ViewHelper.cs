/// <summary>
/// Scale applied to on-screen speeds.
/// </summary>
public static class ViewHelper
{
    public static float scaleRate = 1f;
}

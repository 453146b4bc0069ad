using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// A copy with y replaced.
    /// </summary>
    public static Vector3 SetY(this Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }
}

using UnityEngine;

namespace UnityUtility
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Clones the component's GameObject and returns the clone's component.
        /// </summary>
        public static T Instantiate<T>(this T original) where T : Component
        {
            return (T)Object.Instantiate(original);
        }

        /// <summary>
        /// Local position zero, no rotation, scale one.
        /// </summary>
        public static void Reset(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }
}

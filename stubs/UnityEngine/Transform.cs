// Stand-in for the Unity engine (UnityEngine): Transform tree with local/world position and scale (rotation is stored, not applied).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentRaw; }
            // Leaves localPosition as it is, so the world position moves with the new parent;
            // Unity's parent setter keeps the world position instead.
            set
            {
                if (ReferenceEquals(value, parentRaw)) return;
                parentRaw?.children.Remove(this);
                parentRaw = value;
                value?.children.Add(this);
                EngineHost.Wake(gameObject);
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal Vector3 lossyScale
        {
            get { return parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition); }
            set
            {
                if (parentRaw == null) { localPosition = value; return; }
                var s = parentRaw.lossyScale;
                var d = value - parentRaw.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Sums the parents' local angles, while Unity composes rotations as quaternions.
            get { return parentRaw == null ? localEulerAngles : parentRaw.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentRaw == null ? value : value - parentRaw.eulerAngles; }
        }

        public Vector3 TransformPoint(Vector3 point) { return position + Vector3.Scale(lossyScale, point); }

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
    }
}

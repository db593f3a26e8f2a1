// Stand-in for Unity's Transform and RectTransform: local position, rotation and scale under a
// parent, with the world values derived from them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only the world position is restored here. Unity's SetParent with worldPositionStays
            // set also keeps the world rotation and scale, which this stub lets change with the
            // new parent.
            if (worldPositionStays) position = world;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 position
        {
            get { return TransformPoint(Vector3.zero); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// This is private here, while Unity's Transform.InverseTransformPoint is public.
        /// </summary>
        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.magnitude > 0) rotation = Quaternion.LookRotation(d);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name, or a descendant by an "a/b" path; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        internal string Path() { return parent == null ? name : parent.Path() + "/" + name; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}

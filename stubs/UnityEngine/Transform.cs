// Plain stand-in for Unity's UnityEngine.Transform and RectTransform (the engine is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// Write-only here; in Unity, localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Internal here, whereas Unity's Transform.rotation is public.
        /// </summary>
        internal Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? p : parentT.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Vector3.Unscale(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parent == null ? scale : Vector3.Unscale(scale, parent.lossyScale);
            }
            EngineHost.ActiveChanged(gameObject, was);
        }

        // A name, or a path of names "a/b" through the children.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        // Moves along the transform's own axes (Space.Self).
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    // Anchors sit at the parent's centre and the pivot at the middle, so rect follows sizeDelta and
    // the offsets move localPosition.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 offsetMin
        {
            get { return new Vector2(localPosition.x - sizeDelta.x / 2, localPosition.y - sizeDelta.y / 2); }
            set { Move(value.x - offsetMin.x, value.y - offsetMin.y, -1); }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(localPosition.x + sizeDelta.x / 2, localPosition.y + sizeDelta.y / 2); }
            set { Move(value.x - offsetMax.x, value.y - offsetMax.y, 1); }
        }

        void Move(float dx, float dy, int sign)
        {
            sizeDelta = new Vector2(sizeDelta.x + sign * dx, sizeDelta.y + sign * dy);
            localPosition = new Vector3(localPosition.x + dx / 2, localPosition.y + dy / 2, localPosition.z);
        }
    }
}

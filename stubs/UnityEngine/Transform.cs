// Stand-in for the Unity engine: Transform and RectTransform (position, rotation and scale through the parent chain).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public override Transform transform { get { return this; } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (p != null && p.gameObject.isAsset) foreach (Transform t in Walk()) t.gameObject.isAsset = true;
        }

        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        /// <summary>A child by name or by a path "A/B" of names; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform c in children.ToArray()) foreach (Transform d in c.Walk()) yield return d;
        }

        /// <summary>UI components need a RectTransform: the plain one is swapped for it, keeping its place.</summary>
        internal void ToRect()
        {
            if (this is RectTransform) return;
            RectTransform r = new RectTransform { localPosition = localPosition, localRotation = localRotation, localScale = localScale, parentT = parentT, children = children };
            r.gameObject = gameObject;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            foreach (Transform c in children) c.parentT = r;
            gameObject.components[gameObject.components.IndexOf(this)] = r;
            gameObject.transform = r;
        }
    }

    /// <summary>A UI object's transform; anchoredPosition is the local x/y (anchors at the parent's centre).</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// The rectangle is always centred, with size sizeDelta, because this stub has no pivot or
        /// anchors; in Unity the pivot and the anchor spread change it.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}

// Stand-in for Unity's Transform and RectTransform: parents and children, local and world position, turns about z,
// and scale (a child's world position applies its parent's z rotation and scale).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localEuler;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool before = go.activeInHierarchy;
            Vector3 world = position, scale = lossyScale;
            float z = eulerAngles.z;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                eulerAngles = new Vector3(localEuler.x, localEuler.y, z);
                Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (Engine.building) return;
            if (!before && go.activeInHierarchy) go.Wake();
            else if (before && !go.activeInHierarchy) go.Sleep();
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = parentT; t != null; t = t.parentT) s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        /// <summary>
        /// Only the z angle turns the point in this stub, unlike Unity, where x and y rotations
        /// also apply.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            float a = eulerAngles.z * Mathf.Deg2Rad, x = p.x * s.x, y = p.y * s.y;
            Vector3 o = position;
            return new Vector3(o.x + x * (float)Math.Cos(a) - y * (float)Math.Sin(a), o.y + x * (float)Math.Sin(a) + y * (float)Math.Cos(a), o.z + p.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, o = position;
            float a = -eulerAngles.z * Mathf.Deg2Rad, x = p.x - o.x, y = p.y - o.y;
            return new Vector3(Div(x * (float)Math.Cos(a) - y * (float)Math.Sin(a), s.x), Div(x * (float)Math.Sin(a) + y * (float)Math.Cos(a), s.y), Div(p.z - o.z, s.z));
        }

        public Vector3 localEulerAngles
        {
            get => new Vector3(Wrap(localEuler.x), Wrap(localEuler.y), Wrap(localEuler.z));
            set => localEuler = value;
        }

        public Vector3 eulerAngles
        {
            get
            {
                float z = localEuler.z;
                for (Transform t = parentT; t != null; t = t.parentT) z += t.localEuler.z;
                return new Vector3(Wrap(localEuler.x), Wrap(localEuler.y), Wrap(z));
            }
            set => localEuler = new Vector3(value.x, value.y, value.z - (parentT == null ? 0 : parentT.eulerAngles.z));
        }

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = eulerAngles };
            set => eulerAngles = value.eulerAngles;
        }

        static float Wrap(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }
    }

    /// <summary>
    /// Here sizeDelta and anchoredPosition never move or size anything, unlike Unity, where
    /// anchoredPosition places the rect relative to its anchors.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }
}

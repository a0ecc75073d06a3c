// Stand-in for the Unity engine: Transform (the hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT is null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? lr : parentT.rotation * lr; }
            set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lr * Vector3.Scale(ls, p) + lp;
            return parentT is null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lr) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 v, Space space = Space.Self)
        {
            position += space == Space.Self ? TransformDirection(v) : v;
        }

        public void Translate(float x, float y, float z, Space space = Space.Self) { Translate(new Vector3(x, y, z), space); }

        public void Rotate(Vector3 euler, Space space = Space.Self) { Turn(Quaternion.Euler(euler), space); }
        public void Rotate(float x, float y, float z, Space space = Space.Self) { Turn(Quaternion.Euler(x, y, z), space); }
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self) { Turn(Quaternion.AngleAxis(angle, axis), space); }

        void Turn(Quaternion q, Space space)
        {
            if (space == Space.Self)
                lr = lr * q;
            else
                rotation = q * rotation;
        }

        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            if (target != position)
                rotation = Quaternion.LookRotation(target - position, worldUp);
        }

        public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }


        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT is null)
                EngineHost.roots.Remove(go);
            else
                parentT.children.Remove(this);
            parentT = p;
            if (p is null)
                EngineHost.roots.Add(go);
            else
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.Refresh(go);
        }

        public Transform root { get { return parentT is null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentT)
                if (t == p)
                    return true;
            return false;
        }

        /// <summary>The descendant at a path such as "A/B/C" (each part a direct child's name), or null.
        /// Under a blank object the missing parts are made, blank too (unless its view lists all its children).</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part && !c.go.destroyed)
                    {
                        next = c;
                        break;
                    }
                // Unity's Find never creates objects and returns null when a part is missing; this
                // stub makes the part under a blank parent.
                if (next == null && t.go.blank && !t.go.childrenListed)
                {
                    GameObject made = new GameObject(part);
                    made.blank = true;
                    made.layer = t.go.layer;
                    made.transform.SetParent(t, false);
                    next = made.transform;
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
    }
}

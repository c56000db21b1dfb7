// Stands in for Unity's Transform, RectTransform and RectTransformUtility (UnityEngine): the hierarchy,
// sibling order and pose math (local/world position and rotation, scale) done with System.Numerics.
using System.Collections.Generic;
using Num = System.Numerics;

namespace UnityEngine {
    public class Transform : Component {
        [SerializeField] internal Vector3 lp;
        [SerializeField] internal Quaternion lr = Quaternion.identity;
        [SerializeField] internal Vector3 ls = Vector3.one;
        internal Transform parent_;
        internal List<Transform> children = new List<Transform>();

        Num.Matrix4x4 World {
            get {
                var m = Num.Matrix4x4.CreateScale(ls.Num) * Num.Matrix4x4.CreateFromQuaternion(lr.Num) * Num.Matrix4x4.CreateTranslation(lp.Num);
                return parent_ == null ? m : m * parent_.World;
            }
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform parent { get => parent_; set => SetParent(value); }

        public Vector3 position {
            get => parent_ == null ? lp : new Vector3(Num.Vector3.Transform(lp.Num, parent_.World));
            set {
                if (parent_ == null) { lp = value; return; }
                Num.Matrix4x4.Invert(parent_.World, out var inverse);
                lp = new Vector3(Num.Vector3.Transform(value.Num, inverse));
            }
        }

        public Quaternion rotation {
            get => parent_ == null ? lr : new Quaternion(parent_.rotation.Num * lr.Num);
            set => lr = parent_ == null ? value : new Quaternion(Num.Quaternion.Inverse(parent_.rotation.Num) * value.Num);
        }

        public void SetParent(Transform p, bool worldPositionStays = true) {
            bool was = gameObject.activeInHierarchy;
            var (pos, rot) = (position, rotation);
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.Changed(gameObject, was);
        }

        /// <summary>
        /// A root transform is left where it is, where Unity would reorder it among the scene's
        /// root objects.
        /// </summary>
        public void SetAsFirstSibling() { if (parent_ == null) return; parent_.children.Remove(this); parent_.children.Insert(0, this); }
        public void SetAsLastSibling() { if (parent_ == null) return; parent_.children.Remove(this); parent_.children.Add(this); }

        // Translate and Rotate work in local space (Unity's Space.Self).
        public void Translate(float x, float y, float z) =>
            position = position + new Vector3(Num.Vector3.Transform(new Num.Vector3(x, y, z), rotation.Num));
        public void Rotate(float xAngle, float yAngle, float zAngle) => lr = new Quaternion(lr.Num * Quaternion.Euler(xAngle, yAngle, zAngle).Num);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        // Swaps this transform for t (AddComponent<RectTransform> on a plain object), keeping pose and hierarchy.
        internal void Become(Transform t) {
            (t.lp, t.lr, t.ls, t.parent_, t.children) = (lp, lr, ls, parent_, children);
            if (parent_ != null) parent_.children[parent_.children.IndexOf(this)] = t;
            foreach (var c in children) c.parent_ = t;
            t.go = go;
            go.components[0] = t;
            go.transform = t;
            destroyed = true;
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        /// <summary>
        /// This is just the x and y of localPosition, where Unity measures it from the anchors and
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set => lp = new Vector3(value.x, value.y, lp.z); }
    }

    public static class RectTransformUtility {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            // The camera and the rect's rotation, scale and pivot are ignored, and the result is
            // always true; Unity returns false when the point cannot reach the rect's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

using System;
using System.Reflection;
using UnityEngine;

namespace Sdk
{
    /// <summary>Object, hierarchy and UI helpers (Tools.Res.cs loads prefabs).</summary>
    public static partial class Tools
    {
        const float CLOSE_BTN_SIZE = 100f;

        public static Vector3 GetVector3(float x, float y, float z = 0f)
        {
            return new Vector3(x, y, z);
        }

        /// <summary>A colour from "0xRRGGBB" (or "#RRGGBB", "RRGGBBAA").</summary>
        public static Color GetColor(string hex)
        {
            string h = hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? hex.Substring(2) : hex.TrimStart('#');
            uint v = Convert.ToUInt32(h, 16);
            if (h.Length <= 6)
            {
                v = (v << 8) | 0xFF;
            }
            return new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
        }

        public static Color GetColor(float r, float g, float b)
        {
            return new Color(r, g, b, 1f);
        }

        /// <summary>
        /// An active copy of clone under parent with that local position and scale (rotation as the
        /// clone's); the name keeps the clone's, without "(Clone)".
        /// </summary>
        public static GameObject Instantiate(this GameObject clone, Transform parent, Vector3 localPos, Vector3 localScale)
        {
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(clone);
            go.name = clone.name;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = localPos;
            go.transform.localRotation = clone.transform.localRotation;
            go.transform.localScale = localScale;
            go.SetActive(true);
            return go;
        }

        public static GameObject Instantiate(this GameObject clone, Transform parent, Vector3 localPos)
        {
            return Instantiate(clone, parent, localPos, Vector3.one);
        }

        public static GameObject Instantiate(this GameObject clone, Transform parent)
        {
            return Instantiate(clone, parent, Vector3.zero, Vector3.one);
        }

        /// <summary>Puts go and everything under it on layer.</summary>
        public static void setLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                setLayerRecursively(child.gameObject, layer);
            }
        }

        /// <summary>Destroys every child of parent (the parent stays).</summary>
        public static void DestroyChild(this Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                GameObject child = parent.GetChild(i).gameObject;
                child.transform.SetParent(null, false);
                UnityEngine.Object.Destroy(child);
            }
        }

        /// <summary>The first object named name anywhere under go (depth first), or null.</summary>
        public static GameObject findObjInChildAll(GameObject go, string name)
        {
            foreach (Transform child in go.transform)
            {
                if (child.name == name)
                {
                    return child.gameObject;
                }
                GameObject found = findObjInChildAll(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills target's public fields of a GameObject or component type from the objects under go
        /// that carry the field's name (found anywhere below go; else looked up as a direct child).
        /// </summary>
        public static void SetUIFieldValue(GameObject go, object target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                {
                    continue;
                }
                GameObject found = findObjInChildAll(go, field.Name);
                if (found == null)
                {
                    Transform child = go.transform.Find(field.Name);
                    found = child == null ? null : child.gameObject;
                }
                if (found != null)
                {
                    field.SetValue(target, type == typeof(GameObject) ? (object)found : found.GetComponent(type));
                }
            }
        }

        public static int GetUILabelW(UILabel lab)
        {
            return Mathf.CeilToInt(lab.printedSize.x);
        }

        public static int GetUILabelH(UILabel lab)
        {
            return Mathf.CeilToInt(lab.printedSize.y);
        }

        /// <summary>The widget's position in screen pixels, through the camera that draws its layer.</summary>
        public static Vector3 GetWidgetScreenPos(Transform widget)
        {
            Camera cam = NGUITools.FindCameraForLayer(widget.gameObject.layer);
            return cam == null ? widget.position : cam.WorldToScreenPoint(widget.position);
        }

        /// <summary>The widget's position in its UI root's own units (the root's local space).</summary>
        public static Vector3 GetWidgetScreenPos02(Transform widget)
        {
            return widget.root.InverseTransformPoint(widget.position);
        }

        /// <summary>Makes a close button easy to hit: its box collider covers at least CLOSE_BTN_SIZE square (a panel may call this on every show).</summary>
        public static void SetUICloseBtnBoxCollider(this UIButton btn)
        {
            BoxCollider box = btn.GetComponent<BoxCollider>();
            if (box != null)
            {
                box.size = new Vector3(Mathf.Max(box.size.x, CLOSE_BTN_SIZE), Mathf.Max(box.size.y, CLOSE_BTN_SIZE), box.size.z);
            }
        }

        /// <summary>Releases the assets no scene object uses; isGC also runs the garbage collector.</summary>
        public static void ResUnload(bool isGC)
        {
            Resources.UnloadUnusedAssets();
            if (isGC)
            {
                GC.Collect();
            }
        }
    }
}

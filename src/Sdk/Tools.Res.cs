using UnityEngine;

namespace Sdk
{
    /// <summary>Loading prefabs by resource path and placing copies of them.</summary>
    public static partial class Tools
    {
        /// <summary>The asset at path (under Resources, without extension): from a downloaded bundle when one holds it, else from Resources.</summary>
        public static Object Load(string path)
        {
            if (BundleResManage.IsByBundleLoad(path))
            {
                BundleResManage.LoadDependencies(path);
                return BundleResManage.Load(path);
            }
            return Resources.Load(path);
        }

        /// <summary>
        /// A copy of the prefab at path under parent (null: at the top), at localPos, turned by rot and
        /// scaled by scale; null when the prefab does not exist.
        /// </summary>
        public static GameObject makeInstance(string path, Transform parent, Vector3 localPos, Quaternion rot, Vector3 scale)
        {
            GameObject go = makeInstance(path, parent, localPos);
            if (go != null)
            {
                go.transform.localRotation = rot;
                go.transform.localScale = scale;
            }
            return go;
        }

        public static GameObject makeInstance(string path, Transform parent, Vector3 localPos, Quaternion rot)
        {
            return makeInstance(path, parent, localPos, rot, Vector3.one);
        }

        /// <summary>
        /// isKeepRotation / isKeepScale keep the prefab's own rotation and scale; false resets them to
        /// none and 1.
        /// </summary>
        public static GameObject makeInstance(string path, Transform parent, Vector3 localPos, bool isKeepRotation, bool isKeepScale = true)
        {
            GameObject go = makeInstance(path, parent, localPos);
            if (go != null)
            {
                if (!isKeepRotation)
                {
                    go.transform.localRotation = Quaternion.identity;
                }
                if (!isKeepScale)
                {
                    go.transform.localScale = Vector3.one;
                }
            }
            return go;
        }

        /// <summary>At localPos, with the prefab's own rotation and scale.</summary>
        public static GameObject makeInstance(string path, Transform parent, Vector3 localPos)
        {
            GameObject go = makeInstance(path, parent);
            if (go != null)
            {
                go.transform.localPosition = localPos;
            }
            return go;
        }

        /// <summary>Under parent with the prefab's own position, rotation and scale, named as the prefab.</summary>
        public static GameObject makeInstance(string path, Transform parent)
        {
            GameObject prefab = Load(path) as GameObject;
            if (prefab == null)
            {
                Debug.LogWarning("Tools makeInstance() no prefab at " + path);
                return null;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = prefab.name;
            go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject makeInstance(string path)
        {
            return makeInstance(path, null);
        }
    }
}

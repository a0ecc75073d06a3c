/*
 * Attaches an arbitrary object to a GameObject through a Link component and reads it back later.
 */
using UnityEngine;

/// <summary>
/// 动作的组装类
/// </summary>
public class Link : MonoBehaviour
{
    const string TAG = "Link ";
    
    private object linkObj;
    public object LinkObject
    {
        get { return linkObj; }
        set { linkObj = value; }
    }

    public static void SetLinkObj(GameObject obj, object oValue)
    {
        Link lk = obj.GetComponent<Link>();
        if (lk == null)
        {
            // The component is added on the first set, and later sets overwrite the value.
            lk = obj.AddComponent<Link>();
        }
        lk.linkObj = oValue;
    }

    public static object GetLinkObj(GameObject obj)
    {
        Link lk = obj.GetComponent<Link>();
        if (lk != null)
        {
            return lk.linkObj;
        }

        // null when the object has no Link component.
        return null;

    }
}

/*
 * 延时显示：启动时隐藏，延时后再显示
 */
using UnityEngine;

public class BY_Delay : MonoBehaviour {

    public float delayTime = 1f;

    void Start()
    {
        // Starts hidden; after delayTime seconds DelayFunc, called by name through Invoke,
        // reactivates the whole hierarchy.
        this.gameObject.SetActiveRecursively(false);
        Invoke("DelayFunc", delayTime);
    }

    private void DelayFunc()
    {
        this.gameObject.SetActiveRecursively(true);
    }
}

/*
 * Hides its GameObject at Start and shows it again after delayTime. Each later re-enable hides it
 * and schedules another reveal.
 */
using UnityEngine;
using System.Collections;


public class Delay : MonoBehaviour {
    public float delayTime = 1.0f;
    private bool m_bHasShown = false;
    
    // Use this for initialization
	void Start () {
        gameObject.SetActive(false);
		Invoke("DelayFunc", delayTime);
	}

    void OnEnable()
    {
        if (m_bHasShown)
        {
            // m_bHasShown is set only by DelayFunc, so re-enabling the object before the first
            // reveal does not start another cycle.
            Invoke("InvokeDelayFunc1", 0);
            m_bHasShown = false;
        }
    }
    void InvokeDelayFunc1()
    {
        // Invoke is scheduled before deactivating, and the pending call still fires on the now
        // inactive object to show it again.
        Invoke("DelayFunc", delayTime);
		gameObject.SetActive(false);
    }

    IEnumerator InvokeDelayFunc()
    {
        yield return new WaitForEndOfFrame();
		Invoke("DelayFunc", delayTime);
		gameObject.SetActive(false);
    }

    void DelayFunc()
	{
		gameObject.SetActive(true);
        m_bHasShown = true;
    }
}

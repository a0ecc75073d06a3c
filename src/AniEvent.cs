/*
 * Activates or deactivates ctrlGO, or this component's own GameObject when ctrlGO is unassigned.
 */
using UnityEngine;

public class AniEvent : MonoBehaviour
{
    public GameObject ctrlGO;

    void Hidden()
    {
        if (ctrlGO != null)
        {
            ctrlGO.SetActive(false);
        }
        else
        {
            // Without a target, the object hides itself, along with this component.
            gameObject.SetActive(false);
        }
    }

    void Show()
    {
        if (ctrlGO != null)
        {
            ctrlGO.SetActive(true);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}

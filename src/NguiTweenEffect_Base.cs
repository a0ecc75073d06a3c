/*
 * Base component holding a public finish callback that receives a GameObject.
 */
using UnityEngine;


public class NguiTweenEffect_Base : MonoBehaviour
{

    public OnFinished_Delegate_NguiTween onFinished_Delegate_NguiTween = null;

    public delegate void OnFinished_Delegate_NguiTween(GameObject obj);

}

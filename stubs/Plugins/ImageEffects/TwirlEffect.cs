// Stand-in for the TwirlEffect camera image effect of Unity's Standard Assets.
using UnityEngine;

/// <summary>The twirl of the camera's picture, in degrees; there is no picture here to bend.</summary>
public class TwirlEffect : MonoBehaviour
{
    public float angle;
}

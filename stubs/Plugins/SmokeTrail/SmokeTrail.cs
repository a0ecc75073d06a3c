// Stand-in for the SmokeTrail script of the particle-effects plug-in on the shots' "tuowei" trails.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leaves a puff at the object's position each frame; a puff lives puffLife seconds. ClearSystem
/// removes every puff, so an object taken back from a pool does not trail its old path.
/// </summary>
public class SmokeTrail : MonoBehaviour
{
    const float puffLife = 0.5f;

    readonly List<Vector3> puffs = new List<Vector3>();
    readonly List<float> ages = new List<float>();
    bool emitting = true;

    void Update()
    {
        float dt = Time.deltaTime;
        for (int i = ages.Count - 1; i >= 0; i--)
        {
            ages[i] += dt;
            if (ages[i] > puffLife)
            {
                ages.RemoveAt(i);
                puffs.RemoveAt(i);
            }
        }
        if (emitting)
        {
            puffs.Add(transform.position);
            ages.Add(0f);
        }
    }

    /// <summary>Removes every puff; keepEmitting false also stops new ones.</summary>
    public void ClearSystem(bool keepEmitting)
    {
        puffs.Clear();
        ages.Clear();
        emitting = keepEmitting;
    }
}

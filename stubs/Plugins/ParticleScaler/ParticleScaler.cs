// Stand-in for the ParticleScaler plug-in script that sizes a particle effect by one factor.
using UnityEngine;

/// <summary>
/// Sizes the particles of the effect (this object's particle systems and their children's) by
/// particleScale: when the factor changes, each start size is multiplied by new / old factor.
/// The object's own transform is left alone.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
    public float particleScale = 1f;

    // Kept with the object so a copy made by Instantiate does not scale its copied sizes again.
    [SerializeField]
    float appliedScale = 1f;

    void Update()
    {
        if (particleScale == appliedScale || particleScale <= 0f)
        {
            return;
        }
        float ratio = particleScale / appliedScale;
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.startSize *= ratio;
        }
        appliedScale = particleScale;
    }
}

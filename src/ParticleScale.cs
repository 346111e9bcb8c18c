/*
 * Grows or shrinks a particle system's start size and start speed by a fraction of their current
 * values. The ParticleSystem on the same object is found on first use and cached, and both methods
 * do nothing when there is none.
 */
using UnityEngine;

/// <summary>
/// This class controls the scale of particle systems
/// </summary>
public class ParticleScale : MonoBehaviour
{
    private ParticleSystem _particle;

    public float scaleStep = 0.1f;

    public ParticleSystem particle
    {
        get
        {
            if (_particle == null)
            {
                _particle = GetComponent<ParticleSystem>();
            }
            return _particle;
        }
    }

    public void UpdateScale(float mod)
    {
        if (particle == null)
        {
            return;
        }
        // mod is a fraction of the current value: with mod 0.1, a start size of 2 becomes 2.2.
        particle.startSize = particle.startSize + (particle.startSize * mod);
        particle.startSpeed = particle.startSpeed + (particle.startSpeed * mod);
    }

    public void ReduceScale(float mod)
    {
        if (particle == null)
        {
            return;
        }
        // The same mod does not undo an increase: 2.2 reduced by 0.1 gives 1.98, not 2.
        particle.startSize = particle.startSize - (particle.startSize * mod);
        particle.startSpeed = particle.startSpeed - (particle.startSpeed * mod);
    }
}

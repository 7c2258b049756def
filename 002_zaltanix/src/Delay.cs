/*
 * On first enable, pushes back the start of every child particle system by delayTime seconds.
 */
using UnityEngine;

public class Delay : MonoBehaviour {

    public float delayTime = 1f;

    /// <summary>
    /// Keeps later re-enables from adding the delay again.
    /// </summary>
    private bool isInit=false;
    void OnEnable()
    {
        if (!isInit)
        {
            isInit = true;

            ParticleSystem[] particle_system = this.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem com in particle_system)
            {
                com.startDelay += delayTime;
            }
        }
    }
}

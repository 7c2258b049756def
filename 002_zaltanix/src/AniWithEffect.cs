/*
 * Plays particle effects on request: PlayEffect_A gathers the active ParticleSystems on
 * effectTranA and its children and plays each one. It does nothing if effectTranA is unassigned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// 动画自定义效果
/// </summary>
public class AniWithEffect : MonoBehaviour
{
    public Transform effectTranA;

    public void PlayEffect_A()
    {
        if (effectTranA != null)
        {
            var particles = effectTranA.GetComponentsInChildren<ParticleSystem>();
            if (particles.Length > 0)
            {
                for (int i = 0; i < particles.Length; i++)
                {
                    particles[i].Play();
                }
            }
        }
    }
}

/*
 * Public entry points that start or stop one of a serialized set of particle systems by index,
 * children included, and deactivate the GameObject this component sits on.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Utils
{
    public class AnimatorHelper : MonoBehaviour
    {
        [SerializeField] private ParticleSystem[] _particles;

        public void PlayParticle(int index)
        {
            // Indices outside the array, negative ones included, do nothing. With three systems,
            // index 3 is ignored.
            if (index >= 0 && index <= _particles.Length - 1)
            {
                _particles[index].Play(true);
            }
        }

        public void StopParticle(int index)
        {
            if (index >= 0 && index <= _particles.Length - 1)
            {
                _particles[index].Stop(true);
            }
        }

        public void HideGameObject()
        {
            gameObject.SetActive(false);
        }

        public void PlaySound(string soundName)
        {
        }
    }
}

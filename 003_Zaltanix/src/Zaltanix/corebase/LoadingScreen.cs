using zaltanix.kernel;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// Shown while the kernel changes the main scene; subclasses draw the progress.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
    {
        [Inject] protected Kernel _kernel;

        public float progress { get; private set; }

        public void SetProgress(float value)
        {
            progress = value;
            RefreshProgressUI();
        }

        protected virtual void RefreshProgressUI()
        {
        }

        public virtual void OnInAnimationStart()
        {
            progress = 0f;
        }
    }
}

/*
 * On Awake, sets Unity's target frame rate from a serialized value, 60 by default.
 */
using UnityEngine;

namespace Zaltanix.Game.Scripts.Utils
{
    public class SetupTargetFrameRate : MonoBehaviour
    {
        [SerializeField] int _frameRate = 60;

        protected void Awake()
        {
            Application.targetFrameRate = _frameRate;
        }
    }
}

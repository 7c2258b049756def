/*
 * Two-state tick: SetState turns the active and inactive objects on and off opposite each other.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class TickWidget : MonoBehaviour
    {
        [SerializeField] private GameObject _active;
        [SerializeField] private GameObject _inactive;

        public void SetState(bool activated)
        {
            _active.SetActive(activated);
            _inactive.SetActive(!activated);
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    /// <summary>
    /// Progress bar shown over an employee while it serves a client.
    /// </summary>
    public class EmployeeProgressWidget : MonoBehaviour
    {
        [SerializeField] private Image _fill;

        public void SetProgress(float progress)
        {
            if (_fill != null)
                _fill.fillAmount = progress;
        }
    }
}

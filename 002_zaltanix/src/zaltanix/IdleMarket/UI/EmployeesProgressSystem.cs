/*
 * Widgets are keyed by generator view and employee index. Show takes a free widget or instantiates
 * one under _container, resets it to zero and places it. UpdateProgress sets the value and places
 * the widget again on each call, so it follows the employee as the world point or camera moves.
 * Hide deactivates the widget and pushes it back for reuse. Calls for a key that is not shown are
 * ignored, and a second Show for a shown key does not reset it.
 */
using System.Collections.Generic;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.UI.Widgets;
using UnityEngine;

namespace Zaltanix.IdleMarket.UI
{
    /// <summary>
    /// Keeps one progress widget per working employee, placed over the employee on screen. Hidden
    /// widgets are kept and reused.
    /// </summary>
    public class EmployeesProgressSystem : MonoBehaviour
    {
        [SerializeField] private EmployeeProgressWidget _widgetPrefab;
        [SerializeField] private RectTransform _container;
        [SerializeField] private Camera _worldCamera;

        private readonly Dictionary<(GeneratorView, int), EmployeeProgressWidget> _shown = new Dictionary<(GeneratorView, int), EmployeeProgressWidget>();
        private readonly Stack<EmployeeProgressWidget> _free = new Stack<EmployeeProgressWidget>();

        public void Show(GeneratorView view, int employeeIndex)
        {
            var key = (view, employeeIndex);
            if (_shown.ContainsKey(key))
                return;

            var widget = _free.Count > 0 ? _free.Pop() : Instantiate(_widgetPrefab, _container);
            widget.gameObject.SetActive(true);
            widget.SetProgress(0);
            Place(widget, view, employeeIndex);
            _shown[key] = widget;
        }

        public void UpdateProgress(GeneratorView view, int employeeIndex, float progress)
        {
            if (_shown.TryGetValue((view, employeeIndex), out var widget))
            {
                widget.SetProgress(progress);
                Place(widget, view, employeeIndex);
            }
        }

        public void Hide(GeneratorView view, int employeeIndex)
        {
            var key = (view, employeeIndex);
            if (_shown.TryGetValue(key, out var widget))
            {
                _shown.Remove(key);
                widget.gameObject.SetActive(false);
                _free.Push(widget);
            }
        }

        private void Place(EmployeeProgressWidget widget, GeneratorView view, int employeeIndex)
        {
            // The view's own position is used when it gives no point for that employee.
            var worldPoint = view.GetProgressWidgetPositionForEmployee(employeeIndex) ?? view.transform.position;
            // Without a world camera the world point is used as the screen position unchanged.
            widget.transform.position = _worldCamera != null ? _worldCamera.WorldToScreenPoint(worldPoint) : worldPoint;
        }
    }
}

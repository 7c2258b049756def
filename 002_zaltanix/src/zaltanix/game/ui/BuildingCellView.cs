/*
 * Scroller cell that labels itself with a building's Id and passes that building to a callback
 * when clicked. A click does nothing unless SetCallback was called after the cell was last
 * disabled, because disabling clears the callback.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using zaltanix.buildings;

namespace zaltanix.game.ui {
    public class BuildingCellView : MonoBehaviour, IEnhancedScrollerCellView {
        public TextMeshProUGUI text;
        public delegate void OnSelectedBuilding(Building building);
        Building _building;
        OnSelectedBuilding _callback;

        #region IEnhancedScrollerCellView implementation
        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }
        #endregion

        /// <summary>
        /// A disabled cell drops its callback, so later clicks never reach a listener set before it
        /// was disabled.
        /// </summary>
        void OnDisable() {
            _callback = null;
        }

        public void SetData(Building data) {
            _building = data;

            text.text = "Building " + _building.Id;
        }

        public void SetCallback(OnSelectedBuilding callback) {
            _callback = callback;
        }

        /// <summary>
        /// Does nothing when no callback is set; otherwise it passes the building from the last
        /// SetData call.
        /// </summary>
        public void OnCellViewClick() {
            if (_callback != null) {
                _callback(_building);
            }
        }

        public void RefreshCellView() {
        }
    }
}

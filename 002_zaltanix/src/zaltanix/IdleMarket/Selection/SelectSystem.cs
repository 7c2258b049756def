using UnityEngine;

namespace Zaltanix.IdleMarket.Selection
{
    /// <summary>
    /// Which kind of world object may be selected. A filter lets only objects of one
    /// SelectController type through; NONE lets everything through, while INVALID and MANUAL_BLOCK
    /// match no object and so block selection.
    /// </summary>
    public class SelectSystem
    {
        public Camera gameCamera;

        private bool _isEnabled;
        private SelectController.eType _filter = SelectController.eType.NONE;

        public void Initialize()
        {
            _isEnabled = true;
            _filter = SelectController.eType.NONE;
        }

        public void Filter(SelectController.eType type)
        {
            _filter = type;
        }

        public void Unfilter()
        {
            _filter = SelectController.eType.NONE;
        }

        public void Disable()
        {
            _isEnabled = false;
        }

        /// <summary>
        /// Nothing in the market selects world objects through this system; it only holds the
        /// filter that popups and tutorials set.
        /// </summary>
        public void Tick(float deltaTime)
        {
        }
    }
}

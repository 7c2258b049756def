/*
 * Saved chest state: its ids, whether it is opening, and when opening started and finishes.
 */
using System;

namespace zaltanix.corebase
{
    public class ChestDynamicModel
    {
        public string id;
        public string templateId;
        public bool isOpening;
        public DateTime startOpenTime;
        public DateTime finishOpenTime;
    }
}

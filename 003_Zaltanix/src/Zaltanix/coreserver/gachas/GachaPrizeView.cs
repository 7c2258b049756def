using zaltanix.coreserver.calls.gachas;
using UnityEngine;

namespace zaltanix.coreserver.gachas
{
    /// <summary>
    /// Shows one prize of a gacha: what it is, whether it is highlighted and how many.
    /// </summary>
    public abstract class GachaPrizeView : MonoBehaviour
    {
        protected GachaPrizesModel model;

        public abstract void Setup(GachaPrizesModel model);

        protected void Show()
        {
            SettupJson();
            SetupHighlitght();
            SetupValue();
        }

        protected abstract void SettupJson();

        protected abstract void SetupHighlitght();

        protected abstract void SetupValue();
    }
}

/*
 * Shows a character prize by loading the prefab at the Resources path held in the model's json and
 * parenting it under this view; highlight and value setup do nothing.
 */
using zaltanix.coreserver.calls.gachas;
using UnityEngine;

namespace zaltanix.coreserver.gachas
{
    public class CharacterGachaView : GachaPrizeView
    {
        public GameObject prefab { get; private set; }

        public override void Setup(GachaPrizesModel model)
        {
            this.model = model;
            Show();
        }

        protected override void SettupJson()
        {
            prefab = Instantiate(Resources.Load(model.json) as GameObject);
            // Passing false keeps the prefab's local position, rotation and scale relative to this
            // view.
            prefab.transform.SetParent(transform, false);
        }

        protected override void SetupHighlitght()
        {
        }

        protected override void SetupValue()
        {
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using TMPro;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
    /// <summary>
    /// <para>This element is responsible for displaying applicable information to an item type, for example, its name, description, attack and defense attributes.</para>
    /// </summary>
    public class ItemInfoWidget : MonoBehaviour
    {
        /// <summary>
        /// Text that displays the name of the item.
        /// </summary>
        public TMP_Text nameLabel;
        /// <summary>
        /// Text that displays the type of the item.
        /// </summary>
        public TMP_Text typeLabel;
        /// <summary>
        /// Text that displays all categories of the item.
        /// </summary>
        public TMP_Text categoriesLabel;
        /// <summary>
        /// <para>Text that displays the item's description key.</para>
        /// </summary>
        public TMP_Text descriptionLabel;

        public Item item { get; private set; }

        /// <summary>
        /// Setting a new references of <see cref="Item"/>.
        /// </summary>
        /// <param name="newItem">New reference.</param>
        public void SetItem(Item newItem)
        {
            item = newItem;
        }

        /// <summary>
        /// Enable the panel info and show the information of the same.
        /// </summary>
        public void Enable()
        {
            // item must be set through SetItem before Enable, or every label line throws.
            gameObject.SetActive(true);

            nameLabel.text = item.Id;
            typeLabel.text = item.Type.ToString();
            // Categories are joined with ", "; an empty set gives an empty label.
            categoriesLabel.text = string.Join(", ", new List<ItemCategory>(item.Categories).ConvertAll(i => i.ToString()).ToArray());
            descriptionLabel.text = item.DescriptionKey;
        }

        /// <summary>
        /// Any left click or tap, including one on the panel itself, closes it.
        /// </summary>
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Disable();
            }
        }

        /// <summary>
        /// Disable the panel infos.
        /// </summary>
        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}

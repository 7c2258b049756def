/*
 * Stat badge with write-only setters: color tints the background, icon and value label at once,
 * and text sets the label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class StatWidget : MonoBehaviour
    {
        [SerializeField] private Image _background;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _valueLabel;

        /// <summary>
        /// There is no getter, and the applied color is not stored.
        /// </summary>
        public Color color
        {
            set
            {
                _background.color = value;
                _icon.color = value;
                _valueLabel.color = value;
            }
        }

        public string text
        {
            set { _valueLabel.text = value; }
        }
    }
}

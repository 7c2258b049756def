using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI
{
    public class GeneratorWidget : MonoBehaviour
    {
        [SerializeField]
        private Text _textLevel;
        
        [SerializeField]
        private Text _textPrice;
        
        [SerializeField]
        private Text _textProduction;

        /// <summary>
        /// Sets the level text with a fixed prefix.
        /// </summary>
        public void SetLevel(int level)
        {
            _textLevel.text = "LVL: " + level;
        }
        
        public void SetPrice(double price)
        {
            // Currency format uses the current culture's symbol; the value is formatted as a double
            // so it is not limited to the decimal range.
            _textPrice.text = string.Format("{0:C}",
                price);
        }
        
        public void SetProduction(double production)
        {
            // Same format as the price with a per-second suffix.
            _textProduction.text = string.Format("{0:C}",
                production) + "/s";
        }
    }
}

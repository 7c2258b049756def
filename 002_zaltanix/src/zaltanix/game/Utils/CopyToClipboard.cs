/*
 * Copies a label's text to the system clipboard. The legacy Text label wins when both labels are
 * set, and with neither set the clipboard receives an empty string.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.Game.Utils
{
    public class CopyToClipboard : MonoBehaviour
    {
        [SerializeField] Text _textLabel;
        [SerializeField] TextMeshProUGUI _textMeshProLabel;

		public void Copy()
        {
            string text = string.Empty;
            if (_textLabel != null)
            {
                text = _textLabel.text;
            }
            else if (_textMeshProLabel != null)
            {
                text = _textMeshProLabel.text;
            }
            GUIUtility.systemCopyBuffer = text;
        }
    }
}

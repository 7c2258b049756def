/*
 * MonoBehaviour with no fields or behaviour of its own.
 */
using zaltanix.corebase;
using UnityEngine;
namespace zaltanix.game.ui
{
    public class RemoveItemSlotWidget : MonoBehaviour
    {
    }
}

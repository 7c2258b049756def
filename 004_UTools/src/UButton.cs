/*
 * Stores itself in current when pressed, and stays there until another button is pressed.
 */
using UnityEngine;

public class UButton : MonoBehaviour
{
    /// <summary>
    /// 最后点击的按钮
    /// </summary>
    public static UButton current;

    void OnMouseDown()
    {
        current = this;
    }
}

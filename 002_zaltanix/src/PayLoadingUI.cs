/*
 * Keeps TopUI.noClickMap true while this object is enabled and false after it is disabled.
 */
using UnityEngine;

public class PayLoadingUI : MonoBehaviour
{
    void OnEnable()
    {
        TopUI.noClickMap = true;
    }

    void OnDisable()
    {
        TopUI.noClickMap = false;
    }
}

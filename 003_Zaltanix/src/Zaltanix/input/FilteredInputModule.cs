using System;
using UnityEngine;

namespace zaltanix.input
{
    /// <summary>
    /// Input filter of the tutorials. While clickableObject names an object, only that object
    /// takes touches and reports them through onTouchHandled; the objects in
    /// clickableWithoutCallbackObjects take touches without a callback, and a touch anywhere else
    /// is dropped and reported through onTouchUnhandled. A null or empty name lets every object
    /// take input.
    /// </summary>
    public class FilteredInputModule : MonoBehaviour
    {
        public string clickableObject;
        public string[] clickableWithoutCallbackObjects;
        public Action onTouchHandled;
        public Action onTouchUnhandled;

        public bool isFilterEnabled => !string.IsNullOrEmpty(clickableObject);
    }
}

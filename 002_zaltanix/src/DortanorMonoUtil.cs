using UnityEngine;

public static class DortanorMonoUtil
{
    /// <summary>
    /// Puts child under parent and resets its local position, rotation and scale.
    /// </summary>
    public static void HResetLocal(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }
}

/*
 * Copies a target's position, axis by axis, and optionally its rotation onto this object every
 * frame, in world or local space. Start caches the transform and seeds the stored vector from the
 * object's own position, so axes that are not followed keep their starting value while Update
 * overwrites only the chosen ones. SetFollow reruns both steps so edited settings apply at once.
 */
using UnityEngine;
public class DortanorFollow : MonoBehaviour
{
    // 全局坐标还是局部坐标
    [DortanorInspectorLabel("全局坐标", toolTip = "全局坐标还是局部坐标")]
    public bool isGlobal = true;
    // 是否旋转角度
    [DortanorInspectorLabel("是否旋转")]
    public bool isRot = true;
    // 跟随三个坐标轴
    [DortanorInspectorBoxStart(false)]
    [DortanorInspectorLabel("跟随坐标轴X")]
    public bool isPosX = true;
    [DortanorInspectorLabel("跟随坐标轴Y")]
    public bool isPosY = true;
    [DortanorInspectorBoxEnd]
    [DortanorInspectorLabel("跟随坐标轴Z")]
    public bool isPosZ = true;
    [DortanorInspectorButton("应用", "SetFollow")]
    [DortanorInspectorLabel("跟随对象")]
    // 跟随目标
    public Transform target;
    // 自身使用向量
    private Vector3 selfVec;
    // 自身transform
    private Transform self;
    private void Start()
    {
        // 赋值默认值
        self = transform;
        if (target == null)
        {
            // Without a target, Unity stops calling Update each frame.
            enabled = false;
        }
        if (isGlobal)
        {
            selfVec = self.position;
        }
        else
        {
            selfVec = self.localPosition;
        }
    }
    private void Update()
    {
        if (target == null)
        {
            DortanorLog.Error("跟随目标为空");
            return;
        }
        // 判断是否需要跟随对象
        if (isPosX || isPosY || isPosZ)
        {
            Vector3 targetVec;
            if (isGlobal)
            {
                targetVec = target.position;
            }
            else
            {
                targetVec = target.localPosition;
            }
            // For example, with the object at (0,5,0), the target at (1,2,3) and only Y
            // unfollowed, the object moves to (1,5,3).
            if (isPosX)
            {
                selfVec.x = targetVec.x;
            }
            if (isPosY)
            {
                selfVec.y = targetVec.y;
            }
            if (isPosZ)
            {
                selfVec.z = targetVec.z;
            }
        }
        // This is written even when no axis is followed, which pins the object at its seeded
        // position.
        if (isGlobal)
        {
            self.position = selfVec;
            if (isRot)
            {
                self.rotation = target.rotation;
            }
        }
        else
        {
            self.localPosition = selfVec;
            if (isRot)
            {
                self.localRotation = target.localRotation;
            }
        }
    }
    /// <summary>
    /// SetFollow版的start和update
    /// </summary>
    void SetFollow()
    {
        // Reseeds from the current position, then applies one step at once; calling Update
        // directly runs it even while the component is disabled.
        Start();
        Update();
    }
}

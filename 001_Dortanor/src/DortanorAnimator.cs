/*
 * Lets a designer play a named Animator state at a chosen layer and normalized time from an
 * inspector button. The button is declared on `time`, and its label and method name point to
 * `PlayAnim`.
 */
using UnityEngine;

/// <summary>
/// Unity中Animator组件播放动作的扩展
/// </summary>
public class DortanorAnimator : MonoBehaviour
{
    [DortanorInspectorLabel("动画名称")]
    public string anim;
    [DortanorInspectorLabel("层级")]
    public int layer;
    [DortanorInspectorLabel("时间")]
    [DortanorInspectorButton("播放", "PlayAnim")]
    public float time = 0;
    private void PlayAnim()
    {
        Animator ani = GetComponent<Animator>();
        if (ani == null)
        {
            DortanorLog.Error("找不到动画控制器");
        }
        else
        {
            ani.Play(anim, layer, time);
            // `Update(0)` makes the Animator evaluate the new state at once, so the pose shows
            // without waiting for the next frame.
            ani.Update(0);
        }
    }
}

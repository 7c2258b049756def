/*
 * While isDrwaz is on, draws a solid editor gizmo sphere of radius drawzR in colour drawzC at the
 * object's position.
 */
using UnityEngine;

/// <summary>
/// 自定义Tag
/// </summary>
public class CustomTag : MonoBehaviour
{
    [DortanorInspectorLabel("是否绘制")]
    public bool isDrwaz = true;
    [DortanorInspectorLabel("绘制颜色")]
    public Color drawzC = Color.red;
    [DortanorInspectorLabel("绘制半径")]
    public float drawzR = 0.5f;

    void OnDrawGizmos()
    {
        if (isDrwaz)
        {
            Gizmos.color = drawzC;

            Gizmos.DrawSphere(transform.position, drawzR);//绘制实心球
        }
    }
}

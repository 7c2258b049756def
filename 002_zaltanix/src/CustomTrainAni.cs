/*
 * Runs a one-shot move-and-collapse tween on moveTra, which Start sets to this transform if it is
 * unassigned. Update polls isStartMove every frame; setting it clears the flag and calls MoveF
 * once. ResetAni restores the start pose from the context menu.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 自定义火车动画
/// </summary>
public class CustomTrainAni : MonoBehaviour
{
    [DortanorInspectorLabel("进入移动距离")]
    public float moveFDis = 60;

    [DortanorInspectorLabel("缩放延迟")]
    public float scaleFDelay = 0.8f;

    [DortanorInspectorLabel("移动物体")]
    public Transform moveTra;

	[DortanorInspectorLabel("开始移动")]
	public bool isStartMove;

	void Start ()
	{
		if (!moveTra)
		{
			moveTra = transform;
		}
	}
	
	void Update ()
	{
        //测试功能
        StartMove();
	}

    /// <summary>
    /// 开始移动
    /// </summary>
    void StartMove()
    {
        if (isStartMove)
        {
            isStartMove = !isStartMove;
            MoveF();
        }
    }

    /// <summary>
    /// 重置UI
    /// </summary>
	[ContextMenu("重置UI")]
	void ResetAni()
	{
		moveTra.localPosition = new Vector3(-20,-10,100);
		moveTra.localScale = Vector3.one;
	}

    /// <summary>
    /// 形成循环动作
    /// </summary>
	void MoveF()
	{
		// With the defaults (60, 0.8), world Z reaches 60 at 1 s and the Y shrink runs from 0.8 s
		// to 1.8 s, after which localPosition jumps.
		moveTra.DOMoveZ(moveFDis, 1);
		moveTra.DOScaleY(0,1).SetDelay(scaleFDelay).OnComplete(() =>
		{
			moveTra.localPosition = new Vector3(-15,-17,-50);
		});
	}
}

/*
 * Moves the object every frame at a constant velocity in units per second, along its own or the
 * world's axes.
 */
using UnityEngine;
public class DortanorMonoMove : MonoBehaviour
{
    private Transform trans;
    //物体的移动速度  
    [DortanorInspectorLabel("移动速度")]
    public Vector3 moveSpeed;
    //物体的移动坐标系  
    [DortanorInspectorLabel("参考坐标系")]
    public Space moveSpace = Space.Self;
    /// <summary>  
    /// 初始化变量  
    /// </summary>  
    void Awake()
    {
        trans = transform;
    }
    /// <summary>  
    /// 每帧移动物体  
    /// </summary>  
    void Update()
    {
        // Scaling by deltaTime keeps the speed independent of frame rate.
        trans.Translate(moveSpeed * Time.deltaTime, moveSpace);
    }
}

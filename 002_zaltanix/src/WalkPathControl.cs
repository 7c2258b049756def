/*
 * Builds a walking path in the Inspector. Path points are child transforms, added and removed at
 * the end of the list by AddPathPoint and RemovePatnPoint, and the context-menu action
 * InitBeiSaiEr turns their world positions into pointPath. For Spline, the points are the control
 * points of one Bezier curve of degree n - 1, sampled at pathPrecision evenly spaced t values with
 * binomial weights from GetYangHui; for other types, the positions are used unchanged. Spline
 * paths can also get a point a set distance past the curve's end, plus an optional point below it.
 * GetNextPosX advances a caller's index along pointPath by comparing x positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


// 脚本唯一路径
//#BEGINPATH#Assets/Thrd_Plugins/ValneTec/Scripts/CustomCode/Function/WalkPathControl.cs

// 插入自定义文本码
//#BEGINCODE#
public class WalkPathControl : MonoBehaviour
{
    [DortanorInspectorLabel("路径形式")]
    public WalkPathType walkPathType;
    [KV.VisibilityWithEnumAttribute("walkPathType", true, (int)WalkPathType.Spline)]
    public int pathPrecision;//路径精度
    [DortanorInspectorLabel("同步轴距离")]
    public float syncDistance =10;
    [DortanorInspectorLabel("路径同步轴")]
    public SyncAxis syncAxis;
    [Header("路径点列表")]
    public List<Transform> pathPointList = new List<Transform>();
    

    [DortanorInspectorLabel("是否隐藏当前路径")]
    public bool isHideThisPath;
    [DortanorInspectorLabel("检测飞机位置")]
    public bool checkPlanePos;
    /// <summary>
    /// How far below the sync point the optional point added when checkPlanePos is set lies,
    /// measured along world -y.
    /// </summary>
    [DortanorInspectorLabel("检测距离")]
    public float checkDistance=10;

    [DortanorInspectorLabel("绘制颜色")]
    public Color gizmosColor = Color.red;

    /// <summary>
    /// The result of InitBeiSaiEr, read by GetNextPosX.
    /// </summary>
    public Vector3[] pointPath = new Vector3[0];
    private Vector3[] pathPoint = new Vector3[0];
    private void Start()
    {

    }
    /// <summary>
    /// The new child is named after the child count once parented, so the first is "Point1". The
    /// first child sits at the local origin, and each later one sits 4 units along local x from the
    /// child before it. The count includes every child transform, not just the listed points.
    /// </summary>
    public void AddPathPoint()
    {

        GameObject go = new GameObject();
        go.transform.SetParent(this.transform);
        go.name = "Point" + this.transform.childCount;
        //设置位置点
        go.transform.localPosition = this.transform.childCount == 1 ? Vector3.zero : this.transform.GetChild(this.transform.childCount - 2).localPosition + new Vector3(4, 0, 0);
        go.transform.localScale = Vector3.one;
        //添加到集合
        pathPointList.Add(go.transform);
    }
    /// <summary>
    /// Drops the last list entry and destroys the last child together, keeping the two in step.
    /// DestroyImmediate removes the child at once instead of at the end of the frame.
    /// </summary>
    public void RemovePatnPoint()
    {
        if (this.transform.childCount != 0)
        {
            pathPointList.Remove(pathPointList[pathPointList.Count - 1]);
            DestroyImmediate(this.transform.GetChild(this.transform.childCount - 1).gameObject);
        }
        else
        {
            DortanorLog.Error("当前没有路径点无法移除");
        }
    }


    ///<summary>
    /// 获取贝赛尔曲线轨迹列表  t为精度，t值越大计算越精确
    /// </summary>
    private Vector3[] GetBeiSaiErPoint(Vector3[] pointList, int precision)
    {
        // Example with 3 control points and precision 3: the weights are [1,2,1] and t takes the
        // values 0, 0.5 and 1. At t = 0.5 the sample is 0.25*P0 + 0.5*P1 + 0.25*P2; t = 0 gives P0
        // and t = 1 gives the last point.
        Vector3[] poinPath = new Vector3[precision];
        int[] yanghui = GetYangHui(pointList.Length);
        int[] bj = new int[pointList.Length];
        int[] bi = new int[pointList.Length];
        //求组合数部分
        for (int i = 0; i < pointList.Length; i++)
        {
            // For point j of n, the exponent on (1 - t) is n - 1 - j and the exponent on t is j,
            // giving the Bernstein terms of the curve.
            bj[i] = (pointList.Length - i - 1); //右边   
            bi[i] = i;   //左边
        }
        for (int i = 0; i < precision; i++)
        {
            // t runs from 0 to 1, e.g. precision 5 gives 0, 0.25, 0.5, 0.75, 1.
            float t = (float)i / (float)(precision - 1);
            for (int j = 0; j < pointList.Length; j++)
            {
                poinPath[i] += yanghui[j] * Mathf.Pow(1 - t, bj[j]) * Mathf.Pow(t, bi[j]) * pointList[j];
            }
        }
        // The sync points are added only on this Spline path, so a linear path never receives
        // them.
        if (syncAxis != SyncAxis.无) { poinPath = SetPatnPoint(poinPath); }//设置同步轴
        return poinPath;
    }
    //杨辉三角
    private int[] GetYangHui(int num = 5)
    {


        // 定义队列的长度
        int[] intData = new int[num]; // intData部分为屈线段个数

        // 前两个直接赋值为1
        intData[0] = intData[1] = 1;

        // 外层 从开始到 length
        for (int i = 3; i <= num; i++)
        {
            //可知第n行有n个数,第一位和最后一位为1;

            //从第三行开始，设置两个大小为行数减一的数组；
            int[] last = new int[num - 1];//元素值为上一行的元素值
            // Each pass copies the current row, pins both ends to 1 and sums neighbouring pairs,
            // so the row grows by one level per pass. For num 4: [1,1,0,0] becomes [1,2,1,1] and
            // then [1,3,3,1].
            for (int n = 0; n < last.Length; n++)
            {
                last[n] = intData[n];
            }
            intData[0] = intData[num - 1] = 1;

            // 内层进行赋值
            for (int j = 1; j < num - 1; j++)
            {
                // 使用上一次的结果进行计算
                // 2.组合数等于上一行的左上角的数+右上角的数；
                intData[j] = last[j - 1] + last[j];
            }
        }
        return intData;
    }
    /// <summary>
    /// 设置同步轴距离
    /// </summary>
    /// <param name="poinPath"></param>
    /// <returns></returns>
    private Vector3[] SetPatnPoint(Vector3[] poinPath)
    {
        List<Vector3> tempPoinPath = new List<Vector3>(poinPath);
        for (int i = 0; i < poinPath.Length; i++)
        {
            tempPoinPath[i] = poinPath[i];
        }
        //后面添加一个新的点
        Vector3 tempPos = Vector3.zero;
        switch (syncAxis)
        {
            case SyncAxis.X负轴:
                tempPos = new Vector3(-syncDistance, 0, 0);
                break;

            case SyncAxis.X正轴:
                tempPos = new Vector3(syncDistance, 0, 0);
                break;
            case SyncAxis.Y负轴:
                tempPos = new Vector3(0, -syncDistance, 0);
                break;
            case SyncAxis.Y正轴:
                tempPos = new Vector3(0, syncDistance, 0);
                break;
            case SyncAxis.Z负轴:
                tempPos = new Vector3(0, 0, -syncDistance);
                break;
            case SyncAxis.Z正轴:
                tempPos = new Vector3(0, 0, syncDistance);
                break;

        }
        // The end point plus the axis offset is appended. For an end point of (10,0,0),
        // SyncAxis.X正轴 and syncDistance 10, the new point is (20,0,0). SyncAxis.无 or any unlisted
        // value adds no offset.
        tempPoinPath.Add(poinPath[poinPath.Length - 1] + tempPos);
        if (checkPlanePos)
        {

            // With checkDistance 10, this adds (20,-10,0) after the point above, so the path ends
            // up precision + 2 points long.
            tempPoinPath.Add(poinPath[poinPath.Length - 1] + tempPos + new Vector3(0, -checkDistance, 0));
        }
        poinPath = tempPoinPath.ToArray();//获取路径点


        return poinPath;

    }
    [ContextMenu("获取路径点")]

    private void InitBeiSaiEr()
    {
        // At least three points are required; with fewer, pointPath keeps its previous contents.
        if (pathPointList.Count < 3)
        {

            return;
        }
        Vector3[] posList = new Vector3[pathPointList.Count];
        for (int i = 0; i < posList.Length; i++)
        {
            // World positions are used, so the path follows the objects wherever this component is
            // moved.
            posList[i] = pathPointList[i].position;
        }
        if (walkPathType == WalkPathType.Spline)
        {
            pointPath = GetBeiSaiErPoint(posList, pathPrecision);
        }
        else
        {
            pointPath = posList;
        }
    }

    public int GetNextPosX(Transform targetT, int curIndex)
    {

        // The target is compared with the point just before curIndex, or with point 0 when
        // curIndex is 0. While the target's x is below that point's x, the index moves forward.
        // Example: point x values [0, -5, -10], target x -7 and curIndex 1 step to 2 and then 3;
        // since -7 is not below -10, the result is 3.
        int lastPointIndex = (curIndex - 1 < 0) ? 0 : curIndex - 1; // 遇到行走的两个棋子重叠的情况,修改参数防止数组超界
        if (targetT.position.x < pointPath[lastPointIndex].x)
        {
            DortanorLog.Error("超点位置:" + curIndex);
            curIndex += 1;
            return GetNextPosX(targetT, curIndex);
        }
        else
        {
            return curIndex;
        }
        return curIndex;

    }

}

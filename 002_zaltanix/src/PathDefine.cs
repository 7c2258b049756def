/*
 * Holds an ordered list of path point transforms and, in the scene view, draws cyan lines joining
 * consecutive non-null points.
 */
using System.Linq;
using UnityEngine;

public class PathDefine : MonoBehaviour
{
    public Transform[] pathPoints;
    private GameObject go;
    // 画线--仅帮助编辑器编辑
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // 数量验证
        if (pathPoints == null || pathPoints.Length < 2)
        {
            return;
        }
        // Null entries are skipped, so lines bridge over gaps.
        var points = pathPoints.Where(t => t != null).ToList();

        if (points.Count < 2)
        {
            return;
        }

        for (var i = 1; i < points.Count; i++)
        {
            Gizmos.DrawLine(points[i - 1].position, points[i].position);

        }
    }
}

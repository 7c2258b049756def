/*
 * Moves this object along the points of a PathDefine, one target point at a time, after an
 * optional wait. Start and ReStart snap it onto the first point. Update then steps toward
 * nextPoint and, once within JudgeDistance, advances index by addNum. Stepping past the last point
 * applies repeatType and invokes OnMoveEnd.
 */
using UnityEngine;
using UTools;
using Dortanor;
using DG.Tweening;
using UnityEngine.Events;

public class FollowPath : MonoBehaviour
{
    public RepeatType repeatType = RepeatType.PingPong;
    public PathDefine path;// 要走的路径
    public bool isMove = true;
    public MoveType moveType;
    public enum MoveType { MoveTowards, Lerp }

    [DortanorInspectorLabel("移动速度")]
    public float moveSpeed = 1;
    [DortanorInspectorLabel("转向速度")]
    public float turnSpeed = 1;
    public float delayTime = 0; //等待几秒后开始
    /// <summary>
    /// Counts down from delayTime, and Update does nothing else while it is zero or above, so even
    /// delayTime 0 holds movement back one frame.
    /// </summary>
    private float waitTime;
    /// <summary>
    /// Lerp only nears a point asymptotically, so this threshold is what marks it reached.
    /// </summary>
    public float JudgeDistance = 0.005f;
    private int index = -1;
    private int addNum = 1;
    private Transform nextPoint;

    public System.Action<GameObject> OnMoveEnd;
    private float nowDistance;
    private Transform m_Transform;
    public enum RepeatType
    {
        /// <summary>
        /// 只完成一次就不动
        /// </summary>
        Single,
        /// <summary>
        /// 到达终点后反向往回走
        /// </summary>
        PingPong,
        /// <summary>
        /// 无限重复
        /// </summary>
        SimpleRepeat,
    }

    void Start()
    {
        index = -1;
        waitTime = delayTime;
        addNum = 1;
        m_Transform = transform;
        // Without a path, index stays -1 and nextPoint null, so Update never moves anything.
        if (path)
        {
            index = 0;
            nextPoint = path.pathPoints[index];
            m_Transform.position = nextPoint.position;
        }
    }
    void Update()
    {
        if (waitTime >= 0)          //等待时间
        {
            waitTime -= Time.deltaTime;
            return;
        }

        if (path && isMove && nextPoint)
        {
            switch (moveType)
            {
                case MoveType.Lerp:
                    // Covers the fraction deltaTime*moveSpeed of the remaining gap each frame,
                    // slowing near the point, and leaves rotation unchanged.
                    m_Transform.position = Vector3.Lerp(m_Transform.position, nextPoint.position, Time.deltaTime * moveSpeed);  //Lerp
                    break;
                case MoveType.MoveTowards:
                    // Rotation eases toward the target while position advances a steady moveSpeed
                    // units per second.
                    m_Transform.rotation = Quaternion.Slerp(m_Transform.rotation, Quaternion.LookRotation(nextPoint.position - m_Transform.position), turnSpeed * Time.deltaTime); //旋转
                    m_Transform.position = Vector3.MoveTowards(m_Transform.position, nextPoint.position, Time.deltaTime * moveSpeed); //平移
                    break;
                default:
                    break;
            }
            nowDistance = Vector3.Distance(m_Transform.position, nextPoint.position);
            // 移动至下个点
            if (nowDistance <= JudgeDistance)
            {
                index += addNum;
                if (index >= path.pathPoints.Length)
                {
                    Debug.Log("完了");
                    switch (repeatType)
                    {
                        // Stops on the last point; nextPoint becomes point 0, but isMove blocks
                        // travel.
                        case RepeatType.Single:
                            addNum = 1;
                            index = 0;      //重新开始
                            isMove = false;  //停止移动
                            break;
                        #region 无限循环
                        // With 4 points, reaching point 3 makes index 4, and index-- returns it to
                        // 3. That point is already reached, so the next frame steps to 2.
                        case RepeatType.PingPong:
                            addNum = -1;
                            index--;
                            break;
                        // Teleports to point 0, which counts as reached next frame, so travel
                        // resumes toward point 1.
                        case RepeatType.SimpleRepeat:
                            addNum = 1;
                            index = 0;      //重新开始
                            m_Transform.position = path.pathPoints[0].position;
                            break;
                        #endregion
                        default:
                            isMove = false;  //停止移动
                            break;
                    }
                    // Fires on every pass beyond the last point, so each PingPong or SimpleRepeat
                    // lap raises it, while returning to point 0 does not.
                    OnMoveEnd?.Invoke(this.gameObject);
                }
                else if (index <= 0)
                {
                    addNum = 1;
                    index = 0;      //重新开始
                }

                nextPoint = path.pathPoints[index];

            }
        }
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void ReStart()
    {
        // Same reset as Start, plus isMove goes back to true, which revives a path that Single
        // stopped.
        index = -1;
        waitTime = delayTime;
        addNum = 1;
        m_Transform = transform;
        if (path)
        {
            index = 0;
            nextPoint = path.pathPoints[index];
            m_Transform.position = nextPoint.position;
        }
        isMove = true;
    }

}

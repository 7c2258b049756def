/*
 * Sits on each generator prefab and holds the scene references GeneratorViewBase reads: employee
 * slots, customer points, the manager, the index label, boost particles, the leave point, queues,
 * the widget point, transport entry and exit points, and animators. Inspector attributes drive
 * editing, so changing queuesContainer refills queues.
 */
using System.Collections.Generic;
using KV;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

namespace Zaltanix.IdleMarket.Generators
{
    public class GeneratorVisualModel : MonoBehaviour
    {
        /// <summary>
        /// Slot indices match the model's employee indices; a slot may carry an EmployeeCabin.
        /// </summary>
        [SerializeField] public Transform[] employees;

        /// <summary>
        /// Employees are mapped onto these points by index modulo the array length.
        /// </summary>
        [SerializeField] [Space] public Transform[] pointCustomer;

        [SerializeField] [Space]
        [DortanorInspectorLabel("建筑吉祥物")]
        public Transform manager;
        
        [SerializeField] [Space]
        [DortanorInspectorLabel("显示建筑标号")]
        public TextMeshPro indexLabel;
        
        [SerializeField] [Space]
        [DortanorInspectorLabel("升级特效")]
        public ParticleSystem boostParticles;

        [SerializeField] [Space]
        [DortanorInspectorLabel("离开点")]
        public Transform leaveCabinPosition;

        /// <summary>
        /// OnValueChanged passes the new container to FindQueues, and ValidateInput shows an error
        /// when HasQueues returns false.
        /// </summary>
        [SerializeField] [OnValueChanged("FindQueues")] [Space]
        [ValidateInput("HasQueues", null, InfoMessageType.Error)]
        [DortanorInspectorLabel("进入点")]
        public Transform queuesContainer;
        /// <summary>
        /// Filled in child-hierarchy order; the model's queue index, clamped, selects one entry.
        /// </summary>
        [Header("排队点")]
        public GeneratorQueueVisualModel[] queues;

        [Space]
        [DortanorInspectorLabel("显示进度条点")]
        public Transform progressWidgetPosition;

        [Space]
        [DortanorInspectorLabel("是否是传送建筑")]
        public bool isTransBuild;

        [VisibilityWithBool("isTransBuild",true)]
        public Transform transInPos;//传送进口
        [VisibilityWithBool("isTransBuild", true)]
        public Transform transOutPos;//传送出口
        
        /// <summary>
        /// 赋值排队点
        /// </summary>
        void FindQueues(Transform container)
        {
            if (container == null)
            {
                return;
            }
            queues = container.GetComponentsInChildren<GeneratorQueueVisualModel> ();
        }

        /// <summary>
        /// Besides validating, this refreshes queues, so the array stays in step whenever the
        /// inspector validates.
        /// </summary>
        bool HasQueues(Transform container)
        {

            if (container == null)
            {
                return false;
            }
            queues = container.GetComponentsInChildren<GeneratorQueueVisualModel> ();
            if (queues.Length == 0)
            {
                return false;
            }
            return true;
        }

        [SerializeField][Space]
        [DortanorInspectorLabel("建筑单动画属性")]
        public Animator animator = new Animator();

        /// <summary>
        /// Played alongside animator; when animator is null, only the first entry sets the measured
        /// duration.
        /// </summary>
        [SerializeField][Header("建筑混合动画属性")]
        public List<Animator> animatorList = new List<Animator>();

        /// <summary>
        /// Multiplies the clip length when the view computes the animation duration.
        /// </summary>
        [SerializeField]
        [Space]
        [DortanorInspectorLabel("建筑动画播放次数")]
        public int turnsAmount = 1;
    }
}

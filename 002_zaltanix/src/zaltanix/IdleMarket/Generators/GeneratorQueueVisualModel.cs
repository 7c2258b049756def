/*
 * Holds the scene transforms a generator's queue uses: a container whose children become the
 * ordered queue points, a ticket spot and a cabin exit spot, with inspector hooks that fill and
 * check the point list.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Zaltanix.IdleMarket.Generators
{
    public class GeneratorQueueVisualModel : MonoBehaviour
    {
        [SerializeField]
        [OnValueChanged("FindQueue")]
        [ValidateInput("HasQueue", MessageType = InfoMessageType.Error)]
        public Transform queueContainer;

        [SerializeField]
        [ReadOnly]
        public Transform[] queuePoints;
        
        [SerializeField]
        [DortanorInspectorLabel("检票地点")]
        public Transform ticketPosition;
        
        [SerializeField]
        public Transform leaveCabinPosition;
        
        /// <summary>
        /// Called when queueContainer changes in the inspector; copies the children in sibling
        /// order. A null container leaves queuePoints as it was.
        /// </summary>
        private void FindQueue(Transform container)
        {
            if (container == null)
                return;

            queuePoints = new Transform[container.childCount];
            for (int i = 0; i < container.childCount; i++)
                queuePoints[i] = container.GetChild(i);
        }

        /// <summary>
        /// The inspector shows an error unless the container exists and has at least two children.
        /// </summary>
        private bool HasQueue(Transform container)
        {
            if (container == null || container.childCount < 2)
                return false;
            else
                return true;
        }

    }
}

/*
 * Toggles two parallel sets of per-seat objects on a cabin. ActivateObject waits 0.9 seconds in a
 * coroutine, then switches one index from its "unactive" object to its "active" one.
 * UnactivateObjects restores every index at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.IdleMarket.Generators
{
    public class EmployeeCabin : MonoBehaviour
    {
        [SerializeField]
        public Transform[] seats;

        [SerializeField]
        public Transform[] activeObjects;

        [SerializeField]
        public Transform[] unactiveObjects;

        [SerializeField]
        private GameObject lvl0Cabin;
        public GameObject Lvl0Cabin => lvl0Cabin;

        /// <summary>
        /// Hides the level-0 cabin object each time this component is enabled, when one is
        /// assigned.
        /// </summary>
        public void OnEnable()
        {
            if (lvl0Cabin != null)
                lvl0Cabin.SetActive(false);
        }

        public void ActivateObject(int index)
        {
            StartCoroutine(DelayActiveObj(index));
        }
            
        /// <summary>
        /// Each array is checked on its own, so an index that fits one array but is past the end of
        /// the other still toggles the object that exists.
        /// </summary>
        private IEnumerator DelayActiveObj(int index)
        {
            yield return new WaitForSeconds(0.9f);

            if (activeObjects != null && activeObjects.Length > index)
                activeObjects[index].gameObject.SetActive(true);

            if (unactiveObjects != null && unactiveObjects.Length > index)
                unactiveObjects[index].gameObject.SetActive(false);
        }

        public void UnactivateObjects()
        {
            if (activeObjects != null)
            {
                for (int i = 0; i < activeObjects.Length; i++)
                {
                    activeObjects[i].gameObject.SetActive(false);
                }

            }
            if (unactiveObjects != null)
            {
                for (int i = 0; i < unactiveObjects.Length; i++)
                {
                    unactiveObjects[i].gameObject.SetActive(true);
                }

            }
        }
    }
}

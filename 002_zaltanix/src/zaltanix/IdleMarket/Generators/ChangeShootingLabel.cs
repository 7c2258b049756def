/*
 * Shows a random number from 10 to 98 on the sibling TextMesh and replaces it after a random pause
 * between minTime and maxTime seconds. The loop runs only while the component is enabled and Awake
 * found a TextMesh.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.IdleMarket.Generators
{
    public class ChangeShootingLabel : MonoBehaviour
    {
        [SerializeField]
        private float minTime = 2.5f;

        [SerializeField]
        private float maxTime = 3.5f;

        private TextMesh label;

        void Awake()
        {
            label = GetComponent<TextMesh>();
        }

        private void OnEnable()
        {
            if (label != null)
            {
                // The coroutine is started and stopped by its string name, so OnDisable can stop
                // it without holding a reference.
                StartCoroutine("ChangeLabelValue");
            }
        }

        private void OnDisable()
        {
            StopCoroutine("ChangeLabelValue");
        }

        private IEnumerator ChangeLabelValue()
        {
            while (true)
            {
                float random = UnityEngine.Random.Range(minTime, maxTime);
                label.text = UnityEngine.Random.Range(10, 99).ToString();
                yield return new WaitForSeconds(random);
            }
        }
    }
}

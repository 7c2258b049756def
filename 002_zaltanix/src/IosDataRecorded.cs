/*
 * Awake and OnDataRecordedClick have empty bodies, so this component does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class IosDataRecorded : MonoBehaviour
{
    void Awake()
    {

    }

    public void OnDataRecordedClick()
    {

    }
}

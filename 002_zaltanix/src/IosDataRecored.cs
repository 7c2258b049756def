using DG.Tweening;
using UnityEngine;

public class IosDataRecored : MonoBehaviour
{
    void Awake()
    {

    }

    public void OnDataRecoredClick()
    {

    }
}

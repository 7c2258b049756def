using DG.Tweening;
using UnityEngine;

public class PrestigeControl : MonoBehaviour
{
    [Header("穿梭粒子特效")]
    public ParticleSystem[] lineParList;

    [Space(4)]
    [DortanorInspectorLabel("穿梭飞机")]
    public GameObject planeObj;

    [DortanorInspectorLabel("穿梭时间")]
    public float prestigeTime = 8f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnEnable()
    {
        PlayPrestige();
    }

    /// <summary>
    /// 播放穿梭效果
    /// </summary>
    void PlayPrestige()
    {
        // Puts the plane back at its start point, so every enable replays the run from the
        // beginning.
        planeObj.transform.localPosition = new Vector3(0, -3.3f,-58);
        for (int i = 0; i < lineParList.Length; i++)
        {
            // Restarts DOTween tweens targeting each system, then replays its particles.
            lineParList[i].DORestart();
            lineParList[i].Play();
        }

        // Travels to local Z 1032 over prestigeTime seconds, moving fastest at the start
        // (OutCirc).
        planeObj.transform.DOLocalMoveZ(1032, prestigeTime).SetEase(Ease.OutCirc);
    }
}

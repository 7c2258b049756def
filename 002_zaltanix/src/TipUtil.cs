/*
 * Shows floating text tips that slide from startPos to endPos. Awake stores the instance in a
 * static field. The static Show overloads translate a key with Language.Get and pass the text to
 * that instance, doing nothing if none exists. Each tip tweens its own object, which is hidden and
 * returned to voList when the tween ends, so overlapping tips never share an object.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TipUtil : MonoBehaviour
{
    private class TipVO
    {
        public GameObject obj;
        public RectTransform rectTr;
        public TextMeshProUGUI txt;
    }

    /// <summary>
    /// Holds only idle tips; a tip on screen stays out of the list until its tween completes.
    /// </summary>
    private List<TipVO> voList = new List<TipVO>();

    private static TipUtil instance;

    private GameObject prefabObj;

    public Vector2 startPos;
    public Vector2 endPos;
    public float duration;
    public Ease ease;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnShowTip(string tipStr)
    {
        var vo = GetTipVO();
        vo.obj.SetActive(true);

        vo.rectTr.anchoredPosition = startPos;
        vo.txt.text = tipStr;

        vo.rectTr.DOAnchorPos(endPos, duration)
            .SetEase(ease)
            .OnComplete(() =>
            {
                vo.obj.SetActive(false);
                voList.Add(vo);
            });
    }

    TipVO GetTipVO()
    {
        TipVO vo;
        if (voList.Count == 0)
        {
            // The prefab is loaded from Resources the first time it is needed and then reused.
            if (prefabObj == null)
            {
                prefabObj = Resources.Load<GameObject>("UIPrefabs/TipObj"); 
            }
            vo = new TipVO();
            vo.obj = GameObject.Instantiate(prefabObj);
            DortanorMonoUtil.HResetLocal(vo.obj.transform, transform);
            vo.rectTr = vo.obj.GetComponent<RectTransform>();
            vo.txt = vo.obj.GetComponent<TextMeshProUGUI>();
        }
        else
        {
            // Takes the most recently returned tip and removes it from the list, so it cannot be
            // handed out twice.
            vo = voList[voList.Count - 1];
            voList.RemoveAt(voList.Count - 1);
        }
        return vo;
    }

    public static void Show(string key)
    {
        if (instance == null)
            return;
        instance.OnShowTip(Language.Get(key, "UI"));
    }

    public static void Show(string key, object obj1)
    {
        if (instance == null)
            return;
        // The translated string's {0} placeholder receives obj1; for example, VideoUtil passes the
        // video type number.
        instance.OnShowTip(string.Format(Language.Get(key, "UI"), obj1));
    }
}

/*
 * Pulses the scale toward sacleTO in an endless loop while the object is enabled. Each enable
 * first restores the scale captured in Awake, and disabling kills the tween in place.
 */
using DG.Tweening;
using UnityEngine;

public class DOTweenScale : MonoBehaviour
{
	public Ease ease = Ease.InOutSine;
	public LoopType loopType = LoopType.Yoyo;
	public Vector3 sacleTO = new Vector3(1.2f,1.2f,1.2f);
	public float duruation = 0.5f;
	private Tweener tween;
	private Vector3 originScale;
	void Awake()
	{
		originScale = transform.localScale;
	}
	

	void OnEnable()
	{
		transform.localScale = originScale;
		tween = transform.DOScale(sacleTO, duruation).SetEase(ease).SetLoops(-1, loopType);
	}

	void OnDisable()
	{
		tween.Kill(false);
	}
}

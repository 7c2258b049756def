/*
 * Scene view of one money van, driven by MoneyVanSystem and by animation callbacks. Moving to or
 * from the parking slot sets flags on both the van animator and trainAni. Clicks are accepted only
 * after the park-in animation reports completion. Each accepted click plays an effect and a sound
 * and then forwards the view to OnClicked.
 */
namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
  using Cars;
  using zaltanix.input;
  using Zaltanix.Core.Game.Audio;
  using UnityEngine;
  using UnityEngine.EventSystems;
  using Zaltanix.IdleMarket.UI;
  using Zenject;
  using System;

  public class MoneyVanView : DisplayerBase<MoneyVanModel>
  {
    [SerializeField]
    private CarAnimatorBinder _animatorBinder = default;

    [SerializeField]
    private ParticleSystem _clickedFx = default;

    public bool IsInteractable { get; private set; } = false;

    public Vector3 VisualWorldPoint => _animatorBinder.Animator.transform.position;

    public GameObject VisualElement => _animatorBinder.gameObject;

    public Action<MoneyVanView> OnClicked;

    private Action OnParkInFinishedAction;
    private Action OnParkOutFinishedAction;
    [InjectAttribute]
    private AudioSystem _audioSystem;
    [Inject]
    protected FilteredInputModule Input { get; private set; }

    [DortanorInspectorLabel("火车动画控制器")]
    public Animator trainAni;
    protected override void InitializeInternal()
    {
      // Routes the binder's click and animation-end events into this view.
      _animatorBinder.OnClicked = OnMouseDown;
      _animatorBinder.OnParkInFinished = OnParkedInFinished;
      _animatorBinder.OnParkOutFinished = OnParkedOutFinished;
    }

    protected override void ShowInternal(MoneyVanModel element)
    {
      IsInteractable = true;
    }
    /// <summary>
    /// 出现东西
    /// </summary>
    /// <param name="onFinished"></param>
    public void GoToParkingSlot(Action onFinished = null)
    {
      // The van cannot be clicked while driving in. OnParkedInFinished or
      // FinishTravelToParkingSlotInstantly turns interaction back on and runs the stored callback.
      IsInteractable = false;
      OnParkInFinishedAction = onFinished;
      _animatorBinder.Animator.SetBool("IsParked", true);
      trainAni.SetBool("MoveIn", true);
    }

    public void FinishTravelToParkingSlotInstantly()
    {
      // Jumps the ParkIn state on layer 0 straight to its end, at normalized time 1.
      _animatorBinder.Animator.Play("ParkIn", 0, 1.0f);

      IsInteractable = true;

      OnParkInFinishedAction?.Invoke();
    }
    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="onFinished"></param>
    public void LeaveParkingSlot(Action onFinished = null)
    {
      IsInteractable = false;
      // A later call replaces any stored callback. MoneyVanSystem uses this callback to despawn
      // the van.
      OnParkOutFinishedAction = onFinished;
      _animatorBinder.Animator.SetBool("IsParked", false);
      trainAni.SetBool("MoveIn", false);
    }

    private void OnParkedInFinished()
    {
      IsInteractable = true;
      
      OnParkInFinishedAction?.Invoke();
    }

    private void OnParkedOutFinished()
    {
      OnParkOutFinishedAction?.Invoke();
    }

    protected void OnMouseDown()
    {
      // Ignores clicks that land on UI elements or arrive while the van is moving.
      if (IsInteractable && !EventSystem.current.IsPointerOverGameObject())
      {
        //  Si hay un filtro de input, que sólo cliquemos en este objeto.
        if (Input.isFilterEnabled && Input.clickableObject != this.name)
        {
          return;
        }

        _clickedFx.Play();
        PlayRandomSound();
        OnClicked?.Invoke(this);
      }
    }

    private void PlayRandomSound()
    {
      // The integer overload of Range excludes the maximum, so the index runs from 1 to 4.
      var soundIndex = UnityEngine.Random.Range(1, 5);
      _audioSystem.Play("collect_truck_" + soundIndex);
    }
  }
}

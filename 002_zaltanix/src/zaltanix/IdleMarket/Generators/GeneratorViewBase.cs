/*
 * Builds and keeps the scene visual of one generator. It loads a prefab from Resources under
 * "ThemePark/" by the name GetVisualPrefab returns, parents it here, and caches its
 * GeneratorVisualModel. It then shows or hides employees, the manager and the queue objects from
 * GeneratorModel state. Other callers ask it for positions such as customer points, seats,
 * employee slots, the leave point and progress widgets; several of these read _visualModel without
 * a null check, so they need a loaded visual. Cabin and widget lookups are cached per employee
 * index, and the caches are replaced whenever the prefab is swapped. Amusement animations fire
 * "Play" on the animators, and a coroutine returns them to "Idle" after a given duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.PremiumResearch;
using Dortanor;
using KV;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    public class GeneratorViewBase : MonoBehaviour
    {
        /// <summary>
        /// Injected by Zenject; RefreshManager reads earnings multipliers from it, and
        /// _marketSystem gates shop refreshes and receives cabin statistics.
        /// </summary>
        [Inject] private PremiumResearchRuntimeModel _premiumResearchRuntimeModel;
        [Inject] private MarketSystem _marketSystem;

        protected GeneratorModel _model;
        protected GeneratorVisualModel _visualModel;

        /// <summary>
        /// Name of the prefab now instantiated; RefreshVisuals reloads only when GetVisualPrefab
        /// returns a different name.
        /// </summary>
        string lastNameVisual = "";
        /// <summary>
        /// Live instance of the loaded prefab; VisualElement dereferences it, so that property
        /// needs a loaded visual.
        /// </summary>
        Transform lastVisualPrefab;
        /// <summary>
        /// Anchor whose position and rotation are copied onto the visual on every refresh, and
        /// which GetCostumerPosition falls back to when no visual is loaded.
        /// </summary>
        Transform lastKnownPosition;
        
        /// <summary>
        /// Kept so a new PlayAmusementAnimations call can cancel a pending return to Idle that
        /// would otherwise cut the new play short.
        /// </summary>
        Coroutine animPlaycoroutine;

        /// <summary>
        /// Filled lazily per employee index; only employees that have an EmployeeCabin are stored,
        /// so a missing cabin is looked up again on every call.
        /// </summary>
        private Dictionary<int, EmployeeCabin> cabinsDictionary = new Dictionary<int, EmployeeCabin>();
        private Dictionary<int, Transform> progressWidgetDictionary = new Dictionary<int, Transform>();

        public GameObject VisualElement => lastVisualPrefab.gameObject;
        
        /// <summary>
        /// _model must be assigned before RefreshVisuals, which reads it at once.
        /// </summary>
        public virtual void Init(GeneratorModel model)
        {
            _model = model;

            RefreshVisuals();
        }
               
        
        /// <summary>
        /// Refreshes right away so the new anchor is applied even when the prefab name has not
        /// changed.
        /// </summary>
        public void SetPosition(Transform newPosition, bool refresh = false)
        {
            lastKnownPosition = newPosition;

            RefreshVisuals();
            
        }

        public Vector3 GetCostumerPosition(int attendingEmployee)
        {
            // Falls back to the anchor, which must already have been set through SetPosition.
            if(_visualModel == null)
            {
                return lastKnownPosition.position;
            }

            // Employees share customer points by wrapping around: with 3 points, employee 4 uses
            // point 1. An empty pointCustomer array makes this integer modulo throw.
            var pointIndex = attendingEmployee % _visualModel.pointCustomer.Length;

            var toReturn = _visualModel.pointCustomer[pointIndex].position;
            return toReturn;
        }

        public Transform GetCostumerSeat(int attendingEmployee, int index)
        {
            // Same lazy cache fill as in UnactivateObjects and GetCabinCapacity; the employee
            // index must be within employees.
            if (!cabinsDictionary.ContainsKey(attendingEmployee))
            {
                var employee = _visualModel.employees[attendingEmployee];
                if(employee != null && employee.GetComponent<EmployeeCabin>() != null)
                    cabinsDictionary.Add(attendingEmployee, employee.GetComponent<EmployeeCabin>());
            }

            //setting animatorClips and customers in the seats
            if (cabinsDictionary.ContainsKey(attendingEmployee))
            {
                // Activates the object for that seat before handing it back; index must be within
                // the cabin's seats.
                cabinsDictionary[attendingEmployee].ActivateObject(index);
                return cabinsDictionary[attendingEmployee].seats[index];
            }
            else
                return _visualModel.employees[attendingEmployee].transform;
        }
    
        public void UnactivateObjects(int attendingEmployee)
        {
            if (!cabinsDictionary.ContainsKey(attendingEmployee))
            {
                var employee = _visualModel.employees[attendingEmployee];
                if(employee != null && employee.GetComponent<EmployeeCabin>() != null)
                    cabinsDictionary.Add(attendingEmployee, employee.GetComponent<EmployeeCabin>());
            }

            if (cabinsDictionary.ContainsKey(attendingEmployee))
                cabinsDictionary[attendingEmployee].UnactivateObjects();
        }

        /// <summary>
        /// Logs a warning and returns the origin instead of failing when no visual is loaded.
        /// </summary>
        public Vector3 GetEmployeePosition(int employeeIndex)
        {
            if(_visualModel == null)
            {
                DortanorLog.Warning("No visual mode for generator view " + name+". Unable to get employee position.");
                return Vector3.zero;
            }
            return _visualModel.employees[employeeIndex].position;
        }

        public GameObject GetEmployeeGameObject(int employeeIndex)
        {
            if (_visualModel == null || employeeIndex >= _visualModel.employees.Length) return null;

            var uiUserCharacterSmall = _visualModel.employees[employeeIndex];
            if (uiUserCharacterSmall != null)
            {
                // Prefers a "GuidePoint" child as the target, and otherwise returns the employee
                // slot itself.
                if (uiUserCharacterSmall.Find("GuidePoint"))
                {
                    return uiUserCharacterSmall.Find("GuidePoint").gameObject;
                }
                else
                {
                    return uiUserCharacterSmall.gameObject;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the seat count of the employee's cabin. It returns 1 when there is no visual or
        /// no cabin, so a summed capacity counts each employee as at least one seat.
        /// </summary>
        public int GetCabinCapacity(int employeeIndex)
        {
            if(_visualModel == null)
            {
                DortanorLog.Error("No visual mode for generator view " + name+". Unable to get Cabin capacity.");
                return 1;
            }
            
            if (!cabinsDictionary.ContainsKey(employeeIndex))
            {
                var employee = _visualModel.employees[employeeIndex];
                if(employee != null && employee.GetComponent<EmployeeCabin>() != null)
                    cabinsDictionary.Add(employeeIndex, employee.GetComponent<EmployeeCabin>());
            }
            if (cabinsDictionary.ContainsKey(employeeIndex))
                return cabinsDictionary[employeeIndex].seats.Length;
            else
            {
                DortanorLog.Error("No EmployeeCabin for generator view " + _visualModel.name+". Unable to get Cabin capacity.");
                return 1;
            }
        }

        public float GetAmusementAnimationDuration()
        {
            if (_visualModel == null)
            {
                DortanorLog.Error("No visual mode for generator view " + name + ". Unable to get Animation duration.");
                return 1;
            }

            // Duration is clip length × turnsAmount ÷ animation speed. For example, a 2 s clip
            // with 3 turns at speed 1.5 lasts 4 s. The single animator takes priority, only the
            // first animator in the list is measured, and 10 s per turn is the fallback.
            if (_visualModel.animator != null)
            {
                return GetLengthByName(_visualModel.animator) * _visualModel.turnsAmount / _model.GetAnimationSpeed();
            } else if (_visualModel.animatorList.Count>0)
            {
                return GetLengthByName(_visualModel.animatorList[0]) * _visualModel.turnsAmount / _model.GetAnimationSpeed();
            }
            else
            {
                return 10 * _visualModel.turnsAmount / _model.GetAnimationSpeed();
            }

        }

        public float GetLengthByName(Animator animator)
        {
            // Takes the first clip on the runtime controller named "Play" or "play"; when none
            // matches it logs and returns 10 seconds.
            foreach(var animationClip in animator.runtimeAnimatorController.animationClips)
            {
                if ((animationClip.name.Equals("Play") || animationClip.name.Equals("play")))
                {
                    return animationClip.length;
                }
            }
            if(animator != null)
            {
                DortanorLog.Error("未获取到指定动画时间",animator.name);
            }
            return 10f;
        }

        /// <summary>
        /// Unlike GetLengthByName, this matches only the exact name "Play" and returns null when
        /// nothing matches.
        /// </summary>
        public AnimationClip GetAnimationClip(Animator animator)
        {
            foreach (var animationClip in animator.runtimeAnimatorController.animationClips)
            {
                if (animationClip.name.Equals("Play" ))
                {
                    return animationClip;
                }
            }
            return null;
        }

        /// <summary>
        /// Triggers both the single animator and every listed animator with the model's speed, so
        /// timing matches GetAmusementAnimationDuration.
        /// </summary>
        public void PlayAmusementAnimations(float duration)
        {
            if (_visualModel.animator != null)
            {
                _visualModel.animator.SetTrigger("Play");
                _visualModel.animator.speed = _model.GetAnimationSpeed();
            }
            if (_visualModel.animatorList.Count > 0)
            {
                for (int i = 0; i < _visualModel.animatorList.Count; i++)
                {
                    _visualModel.animatorList[i].SetTrigger("Play");
                    _visualModel.animatorList[i].speed = _model.GetAnimationSpeed();
                }
            }
            // Restarts the stop timer so that only the latest duration decides when the animators
            // go back to Idle.
            if(animPlaycoroutine != null)
            {
                StopCoroutine(animPlaycoroutine);
            }

            animPlaycoroutine = StartCoroutine(WaitAndStopAnimations(duration));
        }

        /// <summary>
        /// Priority is the current queue's leave point, then the visual's own leave point, then the
        /// visual root with a warning.
        /// </summary>
        public Vector3 GetLeaveCabinPosition()
        {
            GeneratorQueueVisualModel currentQueue = GetCurrentQueue();

            if (currentQueue != null && currentQueue.leaveCabinPosition) {
            
                return currentQueue.leaveCabinPosition.position;
            }
            else if(_visualModel.leaveCabinPosition != null)
            {
                return _visualModel.leaveCabinPosition.position;
            }
            else
            {
                Debug.LogWarning("No finish animation respawn position for generator view " + _visualModel.name);

                return _visualModel.transform.position;
            }
        }

        /// <summary>
        /// Snaps the animators to Idle at once; a pending WaitAndStopAnimations coroutine keeps
        /// running and sets Idle again when its wait ends.
        /// </summary>
        public void StopAllAnimations()
        {
            ForceStopAnimations();
        }

        /// <summary>
        /// Jumps straight to the "Idle" state with Play instead of using a trigger, so the state
        /// changes at once after the wait.
        /// </summary>
        IEnumerator WaitAndStopAnimations(float duration)
        {
            yield return new WaitForSeconds(duration);
            
            if (_visualModel.animator != null)
            {
                _visualModel.animator.Play("Idle");
            }
            if (_visualModel.animatorList.Count > 0)
            {
                for (int i = 0; i < _visualModel.animatorList.Count; i++)
                {
                    _visualModel.animatorList[i].Play("Idle");
                }
            }
        }

        void ForceStopAnimations()
        {
            if (_visualModel.animator != null)
            {
                _visualModel.animator.Play("Idle");
            }
            if (_visualModel.animatorList.Count > 0)
            {
                for (int i = 0; i < _visualModel.animatorList.Count; i++)
                {
                    _visualModel.animatorList[i].Play("Idle");
                }
            }
        }

        /// <summary>
        /// Also clears the model and anchor, so the next RefreshVisuals treats the prefab as
        /// changed and applies no position until SetPosition is called again.
        /// </summary>
        public virtual void DeleteLastVisual()
        {
            if (lastVisualPrefab != null)
            {
                DestroyVisual(lastVisualPrefab);
    
                _visualModel = null;
                lastVisualPrefab = null;
                lastKnownPosition = null;

                lastNameVisual = "";
            }
        }
        
        /// <summary>
        /// Returns whether the prefab name differs from the loaded one. With changeVisuals false, a
        /// change is detected but not applied, while positioning and the employee, manager and
        /// queue refreshes still run. The beforeRefreshVisuals callback runs only when a reload
        /// happens, before the old visual is destroyed.
        /// </summary>
        public bool RefreshVisuals(bool changeVisuals = true, Action beforeRefreshVisuals = null)
        {
            // A shop locked by evolution is left untouched and reported as unchanged.
            if (_model.isShop && _marketSystem.IsShopLockedByEvolution(_model))
            {
                return false;
            }

            var visualPrefab = GetVisualPrefab();
            bool changed = lastNameVisual != visualPrefab;

            if (changed && changeVisuals)
            {
                if (beforeRefreshVisuals != null)
                {
                    beforeRefreshVisuals();
                }

                // New caches are created because the old entries point into the instance about to
                // be destroyed.
                cabinsDictionary = new Dictionary<int, EmployeeCabin>();
                progressWidgetDictionary = new Dictionary<int, Transform>();

                if (lastVisualPrefab != null)
                {
                    // Unity destroys objects only at the end of the frame, so the old visual is
                    // hidden first to keep it from showing beside the new one.
                    lastVisualPrefab.gameObject.SetActive(false);
                    DestroyVisual(lastVisualPrefab);
                }

                var visualPrefabObject = Resources.Load<Transform>("ThemePark/" + visualPrefab);

                // If Resources has no prefab by that name, the method returns false before any
                // positioning or employee, manager and queue refresh.
                if (visualPrefabObject == null)
                {
                    return false;
                }

                lastVisualPrefab = Instantiate(visualPrefabObject);

                lastVisualPrefab.SetParent(transform);

                lastNameVisual = visualPrefab;

                _visualModel = lastVisualPrefab.GetComponent<GeneratorVisualModel>();
                
                // A checkout's label shows the first run of digits in its id; for example
                // "checkout_12" shows 12. The id must contain a digit, or int.Parse throws.
                if (_visualModel != null && _visualModel.indexLabel != null && _model.isCheckout)
                {
                    int index = int.Parse(Regex.Match(_model.id, @"\d+").Value);
                    _visualModel.indexLabel.text = index.ToString("N0");
                }
                
                // The new instance starts without particles playing, so an active boost is
                // restarted on it.
                if (_model.IsBoosted)
                {
                    StartBoost();
                }
            }
            
            if (lastKnownPosition != null)
            {
                lastVisualPrefab.position = lastKnownPosition.position;
                lastVisualPrefab.rotation = lastKnownPosition.rotation;
            }


            // Runs the subclass hook only after the new visual is placed at the anchor.
            if (changed && changeVisuals)
            {
                OnAfterVisualRefresh(lastVisualPrefab);
            }

            // After a reload, every cabin's objects are switched off; otherwise only employees
            // beyond the model's count are cleared.
            RefreshEmployees(changed && changeVisuals);
            RefreshManager();
            RefreshQueue();
            
            // Statistics
            if (_model.isShop && _model.IsBuilt)
            {
                // Sums seats across hired employees; with cabins of 2 and 2 seats plus one
                // employee without a cabin, the total is 5.
                int cabinCapacity = 0;
                for (int i = 0; i < _model.TotalEmployees; i++)
                {
                    cabinCapacity += GetCabinCapacity(i);
                }
                _marketSystem.SetStatistic(UMgrTask.GetBuildCabinStatistic(_model.templateId), cabinCapacity);
            }
            
            return changed;
        }

        void RefreshManager()
        {
            if (_model.isShop && _visualModel.manager != null)
            {
                // The manager figure is shown only while the shop's earnings multiplier differs
                // from 1.
                if (_premiumResearchRuntimeModel.GetEarningsMultiplier(_model.id) != 1)
                {
                    _visualModel.manager.gameObject.SetActive(true);
                }
                else
                {
                    _visualModel.manager.gameObject.SetActive(false);
                }
            }
        }

        void RefreshEmployees(bool forzeRefresh = false)
        {
            if (_visualModel == null || _visualModel.employees == null || _visualModel.employees.Length == 0)
                return;
            
            for (int i = 0; i < _visualModel.employees.Length; i++)
            {
                // With 4 slots and 2 hired employees, slots 0 and 1 are shown and slots 2 and 3
                // are hidden.
                if (i < _model.TotalEmployees)
                {
                    _visualModel.employees[i].gameObject.SetActive(true);
                }
                else
                {
                    _visualModel.employees[i].gameObject.SetActive(false);
                    if(!forzeRefresh)
                        UnactivateObjects(i);
                }
                if(forzeRefresh)
                    UnactivateObjects(i);
            }
        }

        void RefreshQueue()
        {
            if (_visualModel == null || _visualModel.queues == null || _visualModel.queues.Length == 0)
                return;

            foreach (var queue in _visualModel.queues)
            {
                queue.gameObject.SetActive(false);
            }
            
            // Every queue is hidden first so that only one stays active; the index is clamped, so
            // 5 with 3 queues gives 2 and a negative index gives 0.
            int queueIndexToUse = _model.currentQueueIndexPrefab;
            queueIndexToUse = Mathf.Clamp(queueIndexToUse, 0, _visualModel.queues.Length - 1);
            
            _visualModel.queues[queueIndexToUse].gameObject.SetActive(true);
        }

        void DestroyVisual(Transform visual)
        {
            // Every Man component found under the visual gets ResetToParent called before the
            // object is destroyed along with its children.
            var men = visual.GetComponentsInChildren<Man>();
            if (men.Length > 0)
            {
                foreach (var man in men)
                {
                    man.ResetToParent();
                }
            }
            Destroy(visual.gameObject);
        }

        /// <summary>
        /// Uses the same clamping as RefreshQueue, so it returns the queue that is shown, or null
        /// when no visual or queues exist.
        /// </summary>
        public GeneratorQueueVisualModel GetCurrentQueue()
        {
            GeneratorQueueVisualModel queue = null;
            if (_visualModel != null && _visualModel.queues != null && _visualModel.queues.Length != 0)
            {
                int queueIndexToUse = _model.currentQueueIndexPrefab;
                queueIndexToUse = Mathf.Clamp(queueIndexToUse, 0, _visualModel.queues.Length - 1);
                queue = _visualModel.queues[queueIndexToUse];
            }

            return queue;
        }

        #region Virtual Methods
        
        protected virtual void OnAfterVisualRefresh(Transform prefab)
        {
            
        }
        /// <summary>
        /// The name is resolved under "ThemePark/" in Resources; subclasses override this to pick a
        /// different prefab.
        /// </summary>
        protected virtual string GetVisualPrefab()
        {
            return _model.currentLevelPrefab;
        }

        /// <summary>
        /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
        /// reset, which here removes the visual.
        /// </summary>
        public virtual void Reset()
        {
            DeleteLastVisual();
        }

        /// <summary>
        /// Does nothing when there is no visual or no particle system; StartBoost and FinishBoost
        /// are virtual, so subclasses can extend them.
        /// </summary>
        public virtual void StartBoost()
        {
            if (_visualModel == null || _visualModel.boostParticles == null)
                return;

            _visualModel.boostParticles.Play();
        }
        
        public virtual void FinishBoost()
        {
            if (_visualModel == null || _visualModel.boostParticles == null)
                return;
            
            _visualModel.boostParticles.Stop();
        }
        #endregion
        
        
        /// <summary>
        /// Needs a loaded visual; returns null when the prefab defines no widget point.
        /// </summary>
        public Vector3? GetProgressWidgetPosition()
        {
            if (_visualModel.progressWidgetPosition != null)
            {
                return _visualModel.progressWidgetPosition.position;
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Looks up the employee's "ProgressWidgetPosition" child once and caches it. An entry that
        /// has become null, such as a destroyed transform, is looked up again. Without a child, it
        /// falls back to the building-wide point, then to null.
        /// </summary>
        public Vector3? GetProgressWidgetPositionForEmployee(int index)
        {
            if (!progressWidgetDictionary.ContainsKey(index))
            {
                var employee = _visualModel.employees[index].Find("ProgressWidgetPosition");
                if(employee != null)
                    progressWidgetDictionary.Add(index, employee);
            } else if (progressWidgetDictionary[index] == null)
            {
                var employee = _visualModel.employees[index].Find("ProgressWidgetPosition");
                if (employee != null)
                    progressWidgetDictionary[index] = employee;
            }
            
            // If the first lookup finds no child, nothing is added, so the fallback below is
            // used.
            if (progressWidgetDictionary.ContainsKey(index) && progressWidgetDictionary[index] != null)
            {
                return progressWidgetDictionary[index].position;
            }
            else
            {
                if (_visualModel.progressWidgetPosition != null)
                {
                    return _visualModel.progressWidgetPosition.position;
                }
                else
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Whether this is a transport building.
        /// </summary>
        public bool IsTransBuild()
        {
            // Reads the flag from the loaded visual, so a visual must exist.
            return _visualModel.isTransBuild;
        }

        /// <summary>
        /// 获取传送建筑的进出口位置
        /// </summary>
        public Transform[] GetTransPos()
        {
            // Order is entry first, then exit; either element may be null when the prefab does not
            // set it.
            return new Transform[]{_visualModel.transInPos,_visualModel.transOutPos};
        }

        public GeneratorModel GetModel()
        {
            return _model;
        }
    }
}

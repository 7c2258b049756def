/*
 * Plays an employee's work animation. StartWork and StopWork set the animator's "working" flag,
 * and while working, Tick fires a "work_variation" trigger at random intervals. A missing Animator
 * is tolerated, so the timing still runs without visuals.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Generators
{
    public class EmployeeView
    {
        private Animator _animator;
        private EmployeeModel _model;

        private bool _working;
        private float _timerBreakAnimation;

        public EmployeeView(EmployeeModel model, GameObject employeeObject)
        {
            _model = model;
            _animator = employeeObject.GetComponent<Animator>();
        }

        public void StartWork()
        {
            if (_animator != null)
            {
                _animator.SetBool("working", true);
            }
            _working = true;
            // The first variation comes after 0.2 to 2 seconds; later ones come every 1 to 3
            // seconds.
            _timerBreakAnimation = Random.Range(0.2f, 2f);
        }

        public void StopWork()
        {
            if (_animator != null)
            {
                _animator.SetBool("working", false);
            }
            _working = false;
        }

        public void Tick(float deltaTime)
        {
            if (!_working)
            {
                return;
            }
            _timerBreakAnimation -= deltaTime;
            if (_timerBreakAnimation < 0)
            {
                if (_animator != null)
                {
                    _animator.SetTrigger ("work_variation");
                }
                _timerBreakAnimation = Random.Range(1f, 3f);
            }
            
        }
    }
}

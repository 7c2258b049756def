/*
 * Runs one step of a dependency-ordered sequence on a MonoBehaviour. WaitDependencies resets the
 * task, then polls at an interval taken from the injected settings until every task in
 * dependencies reports completed. After that, DoStart runs, or Complete is called directly when
 * dontRunAgain is set. Subclasses put their work in DoStart and must end with Complete, because
 * completed is the flag other tasks poll. AddDependency and RemoveDependency edit the dependency
 * list by replacing the array rather than resizing it.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Zenject;

namespace zaltanix.taskmanager
{
    public class Task : MonoBehaviour
    {
        /// <summary>
        /// Tasks that must all be completed before this one starts; they are polled, not subscribed
        /// to.
        /// </summary>
        public Task[] dependencies;

        [HideInInspector][Inject] public TaskManagerSettings settings;

        /// <summary>
        /// Complete reads this for its log line, so it must be assigned before Complete runs with
        /// task logs enabled.
        /// </summary>
        public TaskManager taskManager { get; set; }

        /// <summary>
        /// Set just before TryStart, so it records the real time, in seconds, at which the
        /// dependencies were satisfied.
        /// </summary>
        private float startTime;

        [SerializeField]
        private bool _completed = false;
        public bool completed {
            get {
                return _completed;
            }
            private set {
                _completed = value;
            } }

        /// <summary>
        /// When true, a run skips DoStart and only marks the task complete.
        /// </summary>
        protected bool dontRunAgain = false;
        public bool isBoot = false;

        [Space]
        [Header("Editor")]
        public int Depth;
        [HideInInspector]
        public Vector2 NodePosition = Vector2.zero;

        public float valueMaxProgress {
            get { return _valueMaxProgress; }
            set {
                _valueMaxProgress = value;
            }
        }
        public float valueProgress {
            get { return _valueProgress; }
            set {
                _valueProgress = value;
            }
        }

        /// <summary>
        /// Progress is set to 0 by StopTask and to 1 by Complete, measured against a default
        /// maximum of 1.
        /// </summary>
        protected float _valueMaxProgress = 1f;

        protected float _valueProgress = 0;

        public void WaitDependencies()
        {
            // Stopping first clears completed and cancels any earlier wait, so calling
            // WaitDependencies twice leaves only one polling coroutine.
            StopTask();
            StartCoroutine(DoWaitDependencies());
        }

        public void StopTask()
        {
            _valueProgress = 0f;
            completed = false;
            // This also ends any coroutines that subclasses started on this component.
            StopAllCoroutines();
            DoStop();
        }

        private IEnumerator DoWaitDependencies()
        {
            bool waitAgain = false;
            do
            {
                // The wait comes before the first check, so even a task with no dependencies
                // starts at least one interval late.
                yield return new WaitForSeconds(settings.checkCompletedTaskInterval);
                waitAgain = false;
                // A single incomplete dependency is enough to repeat the wait; with an empty array
                // the loop ends after one pass.
                foreach (Task dependency in dependencies)
                {
                    if (!dependency.completed)
                    {
                        waitAgain = true;
                        break;
                    }
                }
            }
            while (waitAgain);
            startTime = Time.realtimeSinceStartup;
            TryStart();
        }

        private void TryStart()
        {
            if (settings.enableTaskLogs) {
                Debug.Log("#Task# " + name + " started at " + startTime);
            }
            if (!dontRunAgain)
            {
                DoStart();
            }
            else
            {
                Complete();
            }
        }

        protected virtual void DoStart()
        {
            // The base task has no work, so it completes at once.
            Complete();
        }

        protected virtual void DoStop()
        {

        }

        public virtual void Complete()
        {
            _valueProgress = 1f;
            completed = true;

            if (settings.enableTaskLogs) {
                Debug.Log("#Task# " + name + ";" + startTime + ";" + (Time.realtimeSinceStartup - startTime) + ";" + isBoot + ";" + (Time.realtimeSinceStartup - taskManager.startTime));
            }
        }

        /// <summary>
        /// Returns only the GameObject's name.
        /// </summary>
        public string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(name);
            return builder.ToString();
        }

        public bool HasDependency(Task task)
        {
            foreach (Task dependency in dependencies)
            {
                if (dependency == task)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AddDependency(Task task)
        {
            if (HasDependency(task))
            {
                Debug.LogWarning("#Tasks Editor# Task " + this + " already depends on " + task + ". Ignoring dependency addition");
                return false;
            }
            // Copies into an array one slot longer, and the new task goes in the last slot.
            Task[] newDependencies = new Task[dependencies.Length + 1];
            for (int i = 0; i < dependencies.Length; i++)
            {
                newDependencies[i] = dependencies[i];
            }
            newDependencies[newDependencies.Length - 1] = task;
            dependencies = newDependencies;
            Debug.Log("#Task# Task " + this + " now depends on " + task);
            return true;
        }

        public bool RemoveDependency(Task task)
        {
            if (!HasDependency(task))
            {
                Debug.LogWarning("#Tasks Editor# Task " + this + " does not depend on " + task + ". Ignoring remove.");
                return false;
            }
            // The new array is exactly one slot shorter, which holds because AddDependency keeps
            // each task in the list only once.
            Task[] newDependencies = new Task[dependencies.Length - 1];
            int didx = 0;
            for (int i = 0; i < dependencies.Length; i++)
            {
                if (dependencies[i] == task)
                    continue;
                newDependencies[didx] = dependencies[i];
                didx++;
            }
            dependencies = newDependencies;
            Debug.Log("#Task# Task " + this + " no longer depends on " + task);
            return true;
        }
    }
}

using UnityEngine;

namespace zaltanix.taskmanager
{
    /// <summary>
    /// Starts the Tasks below it; each waits for its own dependencies. bootCompleted turns true
    /// when every task marked isBoot has completed.
    /// </summary>
    public class TaskManager : MonoBehaviour
    {
        public float startTime { get; private set; }

        public bool bootCompleted
        {
            get
            {
                foreach (Task task in GetComponentsInChildren<Task>(true))
                {
                    if (task.isBoot && !task.completed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public virtual void StartTasks()
        {
            startTime = Time.realtimeSinceStartup;
            foreach (Task task in GetComponentsInChildren<Task>(true))
            {
                task.taskManager = this;
                task.WaitDependencies();
            }
        }

        public virtual void StopTasks()
        {
            foreach (Task task in GetComponentsInChildren<Task>(true))
            {
                task.StopTask();
            }
        }
    }
}

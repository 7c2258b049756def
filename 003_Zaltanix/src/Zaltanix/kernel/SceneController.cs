/*
 * Runs a scene's enter or exit TaskManager after first stopping both lists, so the two never run
 * at once. The AndWait variants are coroutines that yield each frame until the started list
 * reports bootCompleted. A list that is not assigned is skipped.
 */
using System.Collections;
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.kernel
{
    public class SceneController : MonoBehaviour
    {
        public TaskManager enterTasks;
        public TaskManager exitTasks;

        public void Enter()
        {
            StopTasks();

            if (enterTasks != null)
            {
                enterTasks.StartTasks();

            }
        }

        public IEnumerator EnterAndWait()
        {
            StopTasks();

            if (enterTasks != null)
            {
                enterTasks.StartTasks();
                // If bootCompleted never becomes true, this coroutine keeps yielding, and so does
                // any coroutine waiting on it.
                while (!enterTasks.bootCompleted)
                {
                    yield return null;
                }

            }
        }

        public void Exit()
        {
            StopTasks();

            if (exitTasks != null)
            {
                exitTasks.StartTasks();

            }
        }

        public IEnumerator ExitAndWait()
        {
            StopTasks();

            if (exitTasks != null)
            {
                exitTasks.StartTasks();

                while (!exitTasks.bootCompleted)
                {
                    yield return null;
                }

            }
        }

        public void StopTasks()
        {
            if (enterTasks != null)
            {
                enterTasks.StopTasks();

            }

            if (exitTasks != null)
            {
                exitTasks.StopTasks();

            }
        }
    }
}

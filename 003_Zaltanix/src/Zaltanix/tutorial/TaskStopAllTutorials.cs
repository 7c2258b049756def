/*
 * Task that resets and disables the tutorial of every TaskInitTutorial in the loaded scenes, then
 * completes. FindObjectsOfType returns only active objects, so tasks on inactive objects are left
 * untouched.
 */
using UnityEngine;

using zaltanix.taskmanager;

namespace zaltanix.tutorial
{
    public class TaskStopAllTutorials : Task
    {
        protected override void DoStart()
        {
            TaskInitTutorial[] userTasks = GameObject.FindObjectsOfType<TaskInitTutorial>();
            if (userTasks != null) {
                foreach (TaskInitTutorial task in userTasks) {
                    task.StopTutorial();
                }
            }
            Complete();
        }
    }
}

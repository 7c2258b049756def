using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Unity's part of a run: the scenes, the frames and the finger.
    /// </summary>
    public class Game
    {
        public const float FrameTime = 1f / 30f;

        public static Game Start(string dataPath, int serverPort)
        {
            // The previous run quits first: its objects are destroyed, so their OnDestroy let go
            // of what outlives them (the static global bus), as when the app quits.
            foreach (Transform transform in Object.FindObjectsOfType<Transform>(true))
            {
                if (transform.parent == null) Object.DestroyImmediate(transform.gameObject);
            }
            Engine.Reset();
            Directory.CreateDirectory(dataPath);
            Engine.SetPersistentDataPath(dataPath);
            Scenes.Register(serverPort);
            SceneManager.LoadScene(Scenes.First);
            Game game = new Game();
            game.Wait(2 * FrameTime);
            return game;
        }

        public void Wait(float seconds)
        {
            Engine.Run(seconds, FrameTime);
        }

        /// <summary>
        /// Runs one command line; false on quit.
        /// </summary>
        public bool Execute(string line, TextWriter output)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    output.WriteLine(Click(argument) ? "clicked " + argument : "no active object named " + argument);
                    break;
                case "show":
                    string shown = Show(argument);
                    output.Write(shown.Length > 0 ? shown : "no active object named " + argument + Environment.NewLine);
                    break;
                case "quit":
                    // The player leaves the app: it goes to the background first, as on a phone.
                    Engine.SendPause(true);
                    return false;
                case "":
                    break;
                default:
                    output.WriteLine("commands: wait SECONDS, click NAME, show NAME, quit");
                    break;
            }
            return true;
        }

        /// <summary>
        /// Clicks the active object of that name; with none, the immediate-mode (OnGUI) button of that label.
        /// </summary>
        public bool Click(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                return Engine.PressGUIButton(name, FrameTime);
            }
            Button button = target.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else if (target.GetComponent<IPointerClickHandler>() != null)
            {
                foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                {
                    handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
            }
            else
            {
                target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            Wait(FrameTime);
            return true;
        }

        /// <summary>
        /// Prints the object, its active state and the texts of its components, then its children.
        /// </summary>
        public static void Show(Transform transform, string indent, TextWriter output)
        {
            GameObject gameObject = transform.gameObject;
            string texts = "";
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                PropertyInfo text = component.GetType().GetProperty("text", typeof(string));
                if (text != null)
                {
                    texts += " \"" + text.GetValue(component) + "\"";
                }
            }
            output.WriteLine(indent + gameObject.name + (gameObject.activeInHierarchy ? "" : " (inactive)") + texts);
            for (int i = 0; i < transform.childCount; i++)
            {
                Show(transform.GetChild(i), indent + "  ", output);
            }
        }

        public static string Show(string name)
        {
            StringWriter output = new StringWriter();
            GameObject shown = GameObject.Find(name);
            if (shown != null)
            {
                Show(shown.transform, "", output);
            }
            else
            {
                // With no such object, the immediate-mode (OnGUI) labels of the last frame that begin with that name.
                foreach (string label in Engine.GUILabels)
                {
                    if (label.StartsWith(name)) output.WriteLine(label);
                }
            }
            return output.ToString();
        }
    }
}

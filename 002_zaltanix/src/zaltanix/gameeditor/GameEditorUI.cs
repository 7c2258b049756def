using System;
using UnityEngine;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// The in-game editor's labelled controls, drawn with GUILayout; each returns the value after
    /// this pass's input.
    /// </summary>
    public static class GameEditorUI
    {
        public static string TextField(string label, string value)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            value = GUILayout.TextField(value ?? "");
            GUILayout.EndHorizontal();
            return value;
        }

        public static bool Toggle(string label, bool value)
        {
            return GUILayout.Toggle(value, label);
        }

        /// <summary>
        /// Text that is not a number leaves the value as it was.
        /// </summary>
        public static int IntField(string label, int value)
        {
            int parsed;
            return int.TryParse(TextField(label, value.ToString()), out parsed) ? parsed : value;
        }

        public static float FloatField(string label, float value)
        {
            float parsed;
            return float.TryParse(TextField(label, value.ToString()), out parsed) ? parsed : value;
        }

        public static void SeparatorThin()
        {
            Separator(1);
        }

        public static void SeparatorMedium()
        {
            Separator(3);
        }

        public static void SeparatorWide()
        {
            Separator(6);
        }

        private static void Separator(float height)
        {
            GUILayout.Box("", GUILayout.Height(height));
        }

        /// <summary>
        /// A header button that opens and closes the section; every StartCollapse is closed by an
        /// EndCollapse, whether the section is open or not.
        /// </summary>
        public static bool StartCollapse(string label, bool open)
        {
            if (GUILayout.Button((open ? "- " : "+ ") + label))
            {
                open = !open;
            }
            GUILayout.BeginVertical();
            return open;
        }

        public static void EndCollapse()
        {
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Picks an index of values: the button shows the current value and opens the list; a
        /// value picked closes it.
        /// </summary>
        public static int ListPicker(string label, int index, string[] values, ref bool open)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            if (GUILayout.Button(index >= 0 && index < values.Length ? values[index] : ""))
            {
                open = !open;
            }
            GUILayout.EndHorizontal();
            if (open)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (GUILayout.Button(values[i]))
                    {
                        index = i;
                        open = false;
                    }
                }
            }
            return index;
        }

        public static string ListPicker(string label, string value, string[] values, ref bool open)
        {
            int index = ListPicker(label, Array.IndexOf(values, value), values, ref open);
            return index >= 0 ? values[index] : value;
        }

        /// <summary>
        /// Goes back to the menu that pushed the current one.
        /// </summary>
        public static void BackButton()
        {
            if (GUILayout.Button("Back"))
            {
                GameEditor.instance.PopMenu();
            }
        }
    }
}

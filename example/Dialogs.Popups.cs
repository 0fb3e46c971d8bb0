using Spellbook.Unity.SBUI;
using UnityEngine;

namespace MisaTix.Example
{
    public static partial class Dialogs
    {
        /// <summary>
        /// The waypoints keypad: the X and Y fields and the Set Course button are toggles of one group (the dialog
        /// steps through them), keys 0-9, Set Course and Cancel buttons.
        /// </summary>
        private static void SetupWaypointsDialog(WaypointsDialog dialog)
        {
            dialog.inputX = WaypointField<UILabel>(dialog, "inputX");
            dialog.inputY = WaypointField<UILabel>(dialog, "inputY");
            dialog.setCourseBtn = WaypointField<SBUIButton>(dialog, "setCourseBtn");
            EventDelegate.Add(dialog.setCourseBtn.onClick, dialog.DoSetCourse);

            EventDelegate.Callback[] keys =
            {
                dialog.OnKeypad_0, dialog.OnKeypad_1, dialog.OnKeypad_2, dialog.OnKeypad_3, dialog.OnKeypad_4,
                dialog.OnKeypad_5, dialog.OnKeypad_6, dialog.OnKeypad_7, dialog.OnKeypad_8, dialog.OnKeypad_9,
            };
            for (int i = 0; i < keys.Length; i++)
                LoginScene.Button(dialog.transform, "Key" + i, keys[i]);
            LoginScene.Button(dialog.transform, "CancelButton", dialog.DoCancel);
        }

        private static T WaypointField<T>(WaypointsDialog dialog, string name) where T : Component
        {
            T field = Prefab.Child<T>(dialog, name);
            field.gameObject.AddComponent<BoxCollider>();
            UIToggle toggle = field.gameObject.AddComponent<UIToggle>();
            toggle.group = 21;
            EventDelegate.Add(toggle.onChange, dialog.OnSelectedInputChanged);
            return field;
        }
    }
}

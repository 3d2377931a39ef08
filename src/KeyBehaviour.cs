using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace SoDBlackMarketPasswords
{
    /// <summary>
    /// Added by Plugin.Load; each frame, handles the password and pin key bindings.
    /// </summary>
    public class KeyBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Note labels by the preset name of a business's kind. ClearNotes.IsOurs in Plugin.Load
        /// looks for these openings, so renaming a label means updating it there as well.
        /// </summary>
        private static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
        {
            { "BlackMarketTrader", "Black market" },
            { "WeaponsDealer", "Weapons dealer" },
            { "UndergroundClinic", "Underground clinic" },
            { "LoanShark", "Loan shark" },
        };

        public KeyBehaviour(IntPtr ptr) : base(ptr) { }

        private void Update()
        {
            // Before a city is loaded there is nothing to list.
            if (CityData.Instance == null) return;
            if (Pressed(Plugin.PasswordModifier.Value, Plugin.PasswordKey.Value)) AppendPasswords();
        }

        /// <summary>The key goes down this frame while the modifier is held. Left and right
        /// Shift, Control and Alt count as the same modifier, and None needs none.</summary>
        private static bool Pressed(KeyCode modifier, KeyCode key)
        {
            if (!Input.GetKeyDown(key)) return false;
            return modifier == KeyCode.None || Input.GetKey(modifier) || Input.GetKey(Twin(modifier));
        }

        private static KeyCode Twin(KeyCode modifier) => modifier switch
        {
            KeyCode.LeftShift => KeyCode.RightShift,
            KeyCode.RightShift => KeyCode.LeftShift,
            KeyCode.LeftControl => KeyCode.RightControl,
            KeyCode.RightControl => KeyCode.LeftControl,
            KeyCode.LeftAlt => KeyCode.RightAlt,
            KeyCode.RightAlt => KeyCode.LeftAlt,
            _ => modifier,
        };

        /// <summary>The input of the open note window that has the focus, or null.</summary>
        private static TMP_InputField FocusedNote()
        {
            if (InterfaceController.Instance == null) return null;
            foreach (var window in InterfaceController.Instance.activeWindows)
            {
                var input = window?.GetComponentInChildren<StickyNoteController>(true)?.input;
                if (input != null && input.isFocused) return input;
            }
            return null;
        }

        /// <summary>The underground clinics; with gated, the black market traders and weapons
        /// dealers too; with PinAllIllicit, every other illegal business as well.</summary>
        private static IEnumerable<Company> Illicit(bool gated)
        {
            foreach (var company in CityData.Instance.companyDirectory)
            {
                var kind = company.preset.name;
                if (kind == "UndergroundClinic" || (gated && (kind == "BlackMarketTrader" || kind == "WeaponsDealer"))
                    || (Plugin.PinAllIllicit.Value && company.preset.isIllegal)) yield return company;
            }
        }

        /// <summary>Appends a line per business to the focused note: its label, or its kind
        /// where it has none, its name, and its password where it needs one.</summary>
        private static void AppendPasswords()
        {
            var input = FocusedNote();
            if (input == null) return;
            var sep = Plugin.Sep();
            var text = input.text ?? "";
            foreach (var company in Illicit(true))
            {
                var kind = company.preset.name;
                var line = (Labels.TryGetValue(kind, out var label) ? label : kind) + sep + company.name;
                // Read at the press, so a password the game has changed since shows the new one.
                if (!string.IsNullOrEmpty(company.password)) line += sep + company.password;
                text += (text.Length == 0 ? "" : "\n") + line;
            }
            // Set as typing sets it, so the note's evidence gets the new text too.
            input.text = text;
        }
    }
}

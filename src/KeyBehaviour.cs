using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// Columns, then horizontal and vertical distances, of the grid for Tight, Normal and Wide.
        /// </summary>
        private static readonly (int columns, float x, float y)[] Sizes = { (4, 250f, 200f), (6, 350f, 275f), (8, 450f, 350f) };

        /// <summary>
        /// Every card pinned here, by board and evidence id, so pinning one again shows that it
        /// was taken off.
        /// </summary>
        private readonly HashSet<(Case, string)> pinnedBefore = new HashSet<(Case, string)>();
        private GridSizePreset cycle = GridSizePreset.Tight;

        public KeyBehaviour(IntPtr ptr) : base(ptr) { }

        private void Update()
        {
            // Before a city is loaded there is nothing to list or pin.
            if (CityData.Instance == null) return;
            if (Pressed(Plugin.PasswordModifier.Value, Plugin.PasswordKey.Value)) AppendPasswords();
            var illicit = Pressed(Plugin.PinIllicitModifier.Value, Plugin.PinIllicitKey.Value);
            var rooms = Pressed(Plugin.PinControlRoomsModifier.Value, Plugin.PinControlRoomsKey.Value);
            // Ctrl+M types a new line into a focused note, so the pin keys leave it alone unless
            // PinWhileNoteFocused lets them through.
            if ((!illicit && !rooms) || (!Plugin.PinWhileNoteFocused.Value && FocusedNote() != null)) return;
            if (illicit) Pin(Illicit(Plugin.PinGatedWithClinic.Value).Select(c => c.address), Plugin.IllicitColour.Value, 0);
            if (rooms) Pin(CityData.Instance.controlRooms.OrderBy(a => a.name), Plugin.ControlRoomColour.Value, Plugin.MaxControlRoomPins.Value);
        }

        /// <summary>Pins on each active case board the address cards it lacks, at most max a
        /// board when max is above 0, in the colour given, then lays out what was pinned.</summary>
        private void Pin(IEnumerable<NewAddress> addresses, InterfaceControls.EvidenceColours colour, int max)
        {
            var panel = CasePanelController.Instance;
            var cardsToPin = addresses.Select(a => a.evidenceEntry).ToList();
            var pinned = new List<List<Case.CaseElement>>();
            var again = false;
            foreach (var board in panel.activeCases)
            {
                var cards = new List<Case.CaseElement>();
                foreach (var ev in cardsToPin)
                {
                    if (max > 0 && cards.Count >= max) break;
                    if (ev == null || board.caseElements.Exists(e => e.id == ev.evID)) continue;
                    // Through the game, so it sets the card up as its own.
                    panel.PinToCasePanel(board, ev);
                    var card = board.caseElements.Find(e => e.id == ev.evID);
                    card.color = colour;
                    cards.Add(card);
                    again |= !pinnedBefore.Add((board, ev.evID));
                }
                pinned.Add(cards);
            }
            // Cards pinned again were taken off first, which moves Cycle to the next size.
            if (again && Plugin.GridSize.Value == GridSizePreset.Cycle) cycle = (GridSizePreset)(((int)cycle + 1) % Sizes.Length);
            if (Plugin.TidyLayout.Value) pinned.ForEach(Layout);
        }

        /// <summary>Lays the cards out in rows from where the game put the first one. Each of
        /// GridColumns, GridSpacingX and GridSpacingY that is not 0 overrides its own part.</summary>
        private void Layout(List<Case.CaseElement> cards)
        {
            if (cards.Count == 0) return;
            var (columns, x, y) = Sizes[(int)(Plugin.GridSize.Value == GridSizePreset.Cycle ? cycle : Plugin.GridSize.Value)];
            if (Plugin.GridColumns.Value != 0) columns = Plugin.GridColumns.Value;
            if (Plugin.GridSpacingX.Value != 0f) x = Plugin.GridSpacingX.Value;
            if (Plugin.GridSpacingY.Value != 0f) y = Plugin.GridSpacingY.Value;
            var start = cards[0].v;
            for (var i = 0; i < cards.Count; i++) cards[i].v = new Vector2(start.x + i % columns * x, start.y - i / columns * y);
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

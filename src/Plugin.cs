/*
 * Sets up the plugin when BepInEx loads it. Load binds every setting under the General section and
 * moves an old F8-only password binding to Control plus O. It then points the note font fixes at
 * the ReadableNotes setting and at a test for the note labels. Only after that does it apply the
 * Harmony hooks, attach KeyBehaviour and log the active key bindings. Sep turns the Separator
 * setting into the text placed between the parts of a line.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using UnityEngine;

namespace SoDBlackMarketPasswords
{
    [BepInPlugin("alnotra.sod.blackmarketpasswords", "Black Market Passwords", "1.5.0")]
    public class Plugin : BasePlugin
    {
        internal const string VER = "1.5.0";
        /// <summary>
        /// Set first thing in Load, so static code elsewhere can log through the plugin's logger.
        /// </summary>
        internal static BepInEx.Logging.ManualLogSource L;
        /// <summary>
        /// The settings are static so other classes can read them. Each one is read through .Value
        /// when it is used, not copied at load.
        /// </summary>
        internal static ConfigEntry<KeyCode> PasswordKey;
        internal static ConfigEntry<KeyCode> PasswordModifier;
        internal static ConfigEntry<string> Separator;
        internal static ConfigEntry<KeyCode> PinIllicitKey;
        internal static ConfigEntry<KeyCode> PinIllicitModifier;
        internal static ConfigEntry<bool> PinGatedWithClinic;
        internal static ConfigEntry<bool> PinAllIllicit;
        internal static ConfigEntry<KeyCode> PinControlRoomsKey;
        internal static ConfigEntry<KeyCode> PinControlRoomsModifier;
        internal static ConfigEntry<int> MaxControlRoomPins;
        internal static ConfigEntry<bool> ReadableNotes;
        internal static ConfigEntry<bool> PinWhileNoteFocused;
        internal static ConfigEntry<InterfaceControls.EvidenceColours> IllicitColour;
        internal static ConfigEntry<InterfaceControls.EvidenceColours> ControlRoomColour;
        internal static ConfigEntry<bool> TidyLayout;
        internal static ConfigEntry<GridSizePreset> GridSize;
        internal static ConfigEntry<int> GridColumns;
        internal static ConfigEntry<float> GridSpacingX;
        internal static ConfigEntry<float> GridSpacingY;

        /// <summary>The separator with one space on each side, except the
        /// common punctuation ones, which get only the trailing space: a lead
        /// space before a comma is never what anyone wants.</summary>
        internal static string Sep()
        {
            // A null setting is treated as empty, and the surrounding whitespace is dropped before
            // the checks below.
            var s = (Separator.Value ?? "").Trim();
            // An empty or blank separator gives a single space, so the label and the name are
            // still kept apart.
            if (s.Length == 0) return " ";
            // For example "," gives ", ", so a line reads "Black market, name" rather than "Black
            // market , name".
            if (s == "," || s == ";" || s == ":" || s == ".") return s + " ";
            // Any other separator, such as "-", gets a space on each side and becomes " - ".
            return " " + s + " ";
        }

        /// <summary>
        /// The order matters. L has to be set before the migration logs, and the ClearNotes
        /// delegates have to be set before the hooks that call them are patched in.
        /// </summary>
        public override void Load()
        {
            L = Log;
            PasswordKey = Config.Bind(
                "General",
                "PasswordKey",
                KeyCode.O,
                "Press this with a board note open and focused to append the current black market, weapons dealer and underground clinic passwords. Default is O, with PasswordModifier LeftControl: Control plus O.");
            PasswordModifier = Config.Bind(
                "General",
                "PasswordModifier",
                KeyCode.LeftControl,
                "Modifier held with PasswordKey. Default is LeftControl; None makes the binding a single key. Left and right Shift, Control and Alt count as the same modifier.");
            // An older build defaulted to F8 with no modifier; a config that still
            // says so is moved to the new default.
            if (PasswordKey.Value == KeyCode.F8 && PasswordModifier.Value == KeyCode.None)
            {
                PasswordKey.Value = KeyCode.O;
                PasswordModifier.Value = KeyCode.LeftControl;
                Log.LogInfo("Password key moved from the old default F8 to Ctrl + O");
            }
            Separator = Config.Bind(
                "General",
                "Separator",
                ",",
                "Text placed between the parts of each line, for example between the label and the shop name. Spaces are added automatically: one after , ; : or . and one on each side of anything else.");
            PinIllicitKey = Config.Bind(
                "General",
                "PinIllicitKey",
                KeyCode.I,
                "Press this to pin underground clinic address cards on each active case board. Default is I.");
            PinIllicitModifier = Config.Bind(
                "General",
                "PinIllicitModifier",
                KeyCode.LeftControl,
                "Modifier held with PinIllicitKey. Default is LeftControl, so the pin is Control plus I. Left and right Shift, Control and Alt count as the same modifier.");
            PinGatedWithClinic = Config.Bind(
                "General",
                "PinGatedWithClinic",
                true,
                "If true, Control plus I also pins black market trader and weapons dealer addresses.");
            PinAllIllicit = Config.Bind(
                "General",
                "PinAllIllicit",
                false,
                "If true, Control plus I also pins every other illegal business, such as loan sharks and gambling dens, and the password note lists them by kind, with a password where they need one.");
            PinControlRoomsKey = Config.Bind(
                "General",
                "PinControlRoomsKey",
                KeyCode.M,
                "Press this to pin control room address cards on each active case board. Default is M.");
            PinControlRoomsModifier = Config.Bind(
                "General",
                "PinControlRoomsModifier",
                KeyCode.LeftControl,
                "Modifier held with PinControlRoomsKey. Default is LeftControl, so the pin is Control plus M. Left and right Shift, Control and Alt count as the same modifier.");
            MaxControlRoomPins = Config.Bind(
                "General",
                "MaxControlRoomPins",
                0,
                "Maximum control rooms pinned per press, 0 for all. Takes the first ones by name that are not on the board yet.");
            IllicitColour = Config.Bind(
                "General",
                "IllicitColour",
                InterfaceControls.EvidenceColours.Purple,
                "Pin colour for the clinic, black market and weapons dealer cards: red, blue, yellow, green, purple (the game's usual), white or black.");
            ControlRoomColour = Config.Bind(
                "General",
                "ControlRoomColour",
                InterfaceControls.EvidenceColours.Green,
                "Pin colour for the control room cards: red, blue, yellow, green, purple (the game's usual), white or black.");
            PinWhileNoteFocused = Config.Bind(
                "General",
                "PinWhileNoteFocused",
                false,
                "Allow the pin keys to work while a sticky note is focused. Off by default because Ctrl+M types a new line into a focused note.");
            TidyLayout = Config.Bind(
                "General",
                "TidyLayout",
                true,
                "Place pinned cards in a tidy grid. Set to false to let the game place them.");
            GridSize = Config.Bind(
                "General",
                "GridSize",
                GridSizePreset.Cycle,
                "Tight, Normal or Wide spacing for the tidy grid. Cycle starts Tight and moves to the next size each time you take the cards off and pin them again.");
            GridColumns = Config.Bind(
                "General",
                "GridColumns",
                0,
                "Cards per row. 0 uses GridSize, or set 1 to 20 to override just this one.");
            GridSpacingX = Config.Bind(
                "General",
                "GridSpacingX",
                0f,
                "Horizontal distance between cards. 0 uses GridSize, or set 100 to 1000 to override just this one.");
            GridSpacingY = Config.Bind(
                "General",
                "GridSpacingY",
                0f,
                "Vertical distance between rows. 0 uses GridSize, or set 100 to 1000 to override just this one.");
            ReadableNotes = Config.Bind(
                "General",
                "ReadableNotes",
                true,
                "Password notes use the game's clear, readable font (the one the Aa button switches documents to) instead of handwriting, in the note and on its card on the board. Your own notes are left alone.");

            // Password notes are the ones we wrote, identified by their labels.
            ClearNotes.Enabled = () => ReadableNotes.Value;
            // The text is split on '\n', the same separator NoteText uses to join a note's
            // entries. Each line is tested after dropping its leading whitespace. StartsWith here
            // is case-sensitive, so "  Weapons dealer" matches but "weapons" does not. Any single
            // matching line marks the whole note as ours. Callers pass a non-null string, since
            // Tick substitutes "" and NoteText always returns a string.
            ClearNotes.IsOurs = text =>
            {
                foreach (var line in text.Split('\n'))
                {
                    var t = line.TrimStart();
                    if (t.StartsWith("Black market") || t.StartsWith("Weapons")
                        || t.StartsWith("Underground clinic") || t.StartsWith("Loan shark")) return true;
                }
                return false;
            };
            // Only the ClearNotesHooks class is patched, under its own Harmony id. This hooks the
            // InfoWindow and PinnedItemController setup and SessionData.Update postfixes.
            Harmony.CreateAndPatchAll(typeof(ClearNotesHooks), "alnotra.sod.blackmarketpasswords.clearnotes");

            // Attaches KeyBehaviour as a Unity component. This happens after the settings above
            // are bound, so they are already bound when KeyBehaviour is added.
            AddComponent<KeyBehaviour>();
            // The log shows the bindings as they stand after any F8 migration, formatted by
            // Describe.
            L.LogInfo($"Black Market Passwords {VER} loaded. Passwords: {Describe(PasswordModifier.Value, PasswordKey.Value)}. Pin illicit: {Describe(PinIllicitModifier.Value, PinIllicitKey.Value)}. Pin control rooms: {Describe(PinControlRoomsModifier.Value, PinControlRoomsKey.Value)}.");
        }

        private static string Describe(KeyCode modifier, KeyCode key)
        {
            // With no modifier only the key is shown, for example "F8". Otherwise both are shown,
            // for example "LeftControl plus O".
            return modifier == KeyCode.None ? key.ToString() : $"{modifier} plus {key}";
        }
    }
}

using System;
using System.Collections.Generic;
using HarmonyLib;
using TMPro;
using UnityEngine;

namespace SoDBlackMarketPasswords
{
    // Makes password notes readable by giving them the game's clear font, both
    // in an open note window and on the note's card pinned to the board.
    internal static class ClearNotes
    {
        /// <summary>Every pinned item seen being set up, checked once a second
        /// for notes of ours.</summary>
        internal static readonly List<PinnedItemController> Pins = new List<PinnedItemController>();
        /// <summary>
        /// Note windows waiting to be fixed, each with the unscaled time it becomes due. An entry
        /// is tried once and then dropped.
        /// </summary>
        private static readonly List<(InfoWindow win, float at)> pending = new List<(InfoWindow win, float at)>();
        /// <summary>
        /// Unscaled time of the next pinned-card check, one second after the last one.
        /// </summary>
        private static float next;

        // The game's clear font, the one the Aa button switches documents to.
        private static TMP_FontAsset Font
        {
            get
            {
                // Any failure reading the font counts as no font, and Tick then does nothing.
                try { return DDSControls.Instance?.clearModeFont; }
                catch { return null; }
            }
        }

        /// <summary>Told about every pinned item as it is set up, so a note of
        /// ours on the board gets found on the next read.</summary>
        internal static void Remember(PinnedItemController p)
        {
            foreach (var known in Pins)
            {
                // Matched by native pointer rather than by wrapper, so one item reported twice is
                // stored once. Null entries are skipped here and pruned in Tick.
                if (known != null && known.Pointer == p.Pointer) return;
            }
            Pins.Add(p);
        }

        /// <summary>The evidence's written text, one line per non-empty note,
        /// used to find the notes we wrote and leave anyone else's alone.</summary>
        internal static string NoteText(Evidence ev)
        {
            var lines = new List<string>();
            try
            {
                var notes = ev.notes;
                if (notes != null)
                {
                    var it = notes.GetEnumerator();
                    while (it.MoveNext())
                    {
                        var pair = it.Current;
                        if (!string.IsNullOrEmpty(pair.Value)) lines.Add(pair.Value);
                    }
                }
            }
            catch { }
            // A failure partway through still returns the lines read so far. No notes gives an
            // empty string.
            return string.Join("\n", lines);
        }

        /// <summary>True for a note we wrote. Supplied by the plugin, which owns the
        /// labels.</summary>
        internal static Func<string, bool> IsOurs = _ => false;
        internal static Func<bool> Enabled = () => true;

        /// <summary>Called after InfoWindow.Setup for a sticky note. The window is
        /// only queued here and fixed in Tick a moment later, once its input is
        /// set up.</summary>
        internal static void Opened(InfoWindow w, Evidence ev)
        {
            if (!Enabled()) return;
            if (ev == null || ev.TryCast<EvidenceStickyNote>() == null) return;

            // Unscaled time keeps counting while the game is paused, so the 0.2 s delay still runs
            // out.
            pending.Add((w, Time.unscaledTime + 0.2f));
        }

        /// <summary>Every frame, fixes the queued note windows that are due. Once a
        /// second, also fixes the pinned cards of our notes on the board.</summary>
        internal static void Tick()
        {
            if (!Enabled()) return;
            var font = Font;
            if (font == null) return;

            // Walks backwards so RemoveAt never skips the next entry.
            for (int i = pending.Count - 1; i >= 0; i--)
            {
                var (win, at) = pending[i];
                if (win == null) { pending.RemoveAt(i); continue; }
                if (Time.unscaledTime < at) continue;
                // Removed before the attempt, so a window is tried only once, even if it is not
                // ours or the fix throws.
                pending.RemoveAt(i);
                try
                {
                    var note = win.GetComponentInChildren<StickyNoteController>(true);
                    if (note?.input == null || !IsOurs(note.input.text ?? "")) continue;

                    note.input.fontAsset = font;
                    if (note.input.textComponent != null) note.input.textComponent.font = font;
                }
                catch { }
            }

            if (Time.unscaledTime < next) return;
            next = Time.unscaledTime + 1f;

            // Pinned items are only checked in desktop mode.
            try { if (InterfaceController.Instance == null || !InterfaceController.Instance.desktopMode) return; }
            catch { return; }

            try
            {
                for (int i = Pins.Count - 1; i >= 0; i--)
                {
                    var p = Pins[i];
                    if (p == null) { Pins.RemoveAt(i); continue; }

                    var ev = p.evidence;
                    // A pin with no evidence yet stays in the list and is checked again a second
                    // later.
                    if (ev == null) continue;

                    // Pins of anything other than a sticky note are dropped for good.
                    if (ev.TryCast<EvidenceStickyNote>() == null)
                    {
                        Pins.RemoveAt(i);
                        continue;
                    }

                    // Hidden pins and other people's notes stay listed, since a note's text can
                    // change later.
                    if (!p.gameObject.activeInHierarchy || !IsOurs(NoteText(ev))) continue;

                    foreach (var text in p.GetComponentsInChildren<TextMeshProUGUI>(true))
                    {
                        // Text already in the clear font is skipped, so the spacing and size reset
                        // runs once per text.
                        if (text == null || text.font == font) continue;

                        var size = text.fontSize;
                        text.font = font;
                        // Reset the note's spacing and let the text size itself
                        // to the card.
                        text.lineSpacing = 0f;
                        text.characterSpacing = 0f;
                        text.wordSpacing = 0f;
                        text.enableWordWrapping = true;
                        text.enableAutoSizing = true;
                        text.fontSizeMin = 4f;
                        // The cap is never below 8. A size of 6 gives a range of 4 to 8, and a
                        // size of 14 gives 4 to 14.
                        text.fontSizeMax = Mathf.Max(size, 8f);
                    }
                }
            }
            catch { }
        }
    }

    [HarmonyPatch]
    internal static class ClearNotesHooks
    {
        [HarmonyPatch(typeof(InfoWindow), nameof(InfoWindow.Setup))]
        [HarmonyPostfix]
        private static void Opened(InfoWindow __instance, Evidence newEv)
        {
            // Errors are swallowed so nothing thrown here reaches the game's own method.
            try { ClearNotes.Opened(__instance, newEv); } catch { }
        }

        [HarmonyPatch(typeof(SessionData), nameof(SessionData.Update))]
        [HarmonyPostfix]
        private static void Tick()
        {
            try { ClearNotes.Tick(); } catch { }
        }

        // Remembers every pinned item as it is put on a board.
        [HarmonyPatch(typeof(PinnedItemController), nameof(PinnedItemController.Setup))]
        [HarmonyPostfix]
        private static void PinSetup(PinnedItemController __instance)
        {
            try { ClearNotes.Remember(__instance); } catch { }
        }
    }
}

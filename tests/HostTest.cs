using System;
using System.IO;
using HarmonyLib;
using SoDBlackMarketPasswords;
using UnityEngine;
using Xunit;

// The tests share the plugin's static settings, ClearNotes' lists and the patches.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's part: a new stand-in game, the plugin loaded as BepInEx loads it,
/// and nothing of one test left working in the next.</summary>
public abstract class HostTest : IDisposable
{
    protected static readonly string Cfg = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", "alnotra.sod.blackmarketpasswords.cfg");

    /// <summary>Loads the plugin over a cfg of these General lines, or none, in a new city.</summary>
    protected static void Load(string settings = null)
    {
        Unload();
        SessionData.NewGame();
        Directory.CreateDirectory(Path.GetDirectoryName(Cfg));
        if (settings == null) File.Delete(Cfg);
        else File.WriteAllText(Cfg, "[General]\n" + settings);
        new Plugin().Load();
        foreach (var (kind, name, password) in new[] { ("BlackMarketTrader", "Ace", "11"), ("BlackMarketTrader", "Owl", "22"), ("WeaponsDealer", "Steel", "33"),
            ("UndergroundClinic", "Vance", "44"), ("LoanShark", "Sal", ""), ("GamblingDen", "Dice", "55"), ("Grocer", "Shop", "") })
            CityData.Instance.companyDirectory.Add(new Company { name = name, password = password, preset = new CompanyPreset { name = kind, isIllegal = kind != "Grocer" },
                address = new NewAddress { evidenceEntry = new Evidence { evID = name } } });
    }

    protected static void Ctrl(KeyCode key) => Engine.Step(0.1f, KeyCode.LeftControl, key);

    /// <summary>A note with this text, open in a window, focused or not.</summary>
    protected static EvidenceStickyNote Note(string text, bool focused)
    {
        var note = new EvidenceStickyNote { evID = text, notes = { ["note"] = text } };
        InterfaceController.Instance.SpawnWindow(note).GetComponentInChildren<StickyNoteController>(true).input.isFocused = focused;
        return note;
    }

    private static void Unload()
    {
        new Harmony("tests").UnpatchAll("alnotra.sod.blackmarketpasswords.clearnotes");
        Engine.Reset();
    }

    public void Dispose() => Unload();
}

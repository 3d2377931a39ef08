// Plays the host's part and no more: a new stand-in game, the plugin loaded as BepInEx loads it,
// and frames run by the stand-in engine.
using System;
using SoDBlackMarketPasswords;
using TMPro;
using UnityEngine;

SessionData.NewGame();
new Plugin().Load();
var boards = CasePanelController.Instance.activeCases;
var clear = DDSControls.Instance.clearModeFont;

// A note written with the password note's labels and one of the player's own, opened and pinned.
var ours = new EvidenceStickyNote { evID = "ours", notes = { ["note"] = "Black market, Ace Pawn, 4821" } };
var theirs = new EvidenceStickyNote { evID = "theirs", notes = { ["note"] = "Ask the landlord about flat 3" } };
TMP_InputField input = null;
foreach (var note in new[] { ours, theirs })
{
    input = InterfaceController.Instance.SpawnWindow(note).GetComponentInChildren<StickyNoteController>(true).input;
    var card = CasePanelController.Instance.PinToCasePanel(boards[0], note).GetComponentInChildren<TextMeshProUGUI>(true);
    for (var i = 0; i < 12; i++) Engine.Step(0.1f);
    Console.WriteLine($"{note.evID} note: window clear font {input.fontAsset == clear}, card clear font {card.font == clear}");
}

// A city with a few businesses; the player's note is focused and Ctrl+O is pressed.
foreach (var (kind, name, password) in new[] { ("BlackMarketTrader", "Ace Pawn", "4821"), ("BlackMarketTrader", "Night Owl", "0357"),
    ("WeaponsDealer", "Steel & Son", "7710"), ("UndergroundClinic", "Dr. Vance", "2264"), ("LoanShark", "Sal's", ""), ("Grocer", "Corner Shop", "") })
    CityData.Instance.companyDirectory.Add(new Company { name = name, password = password, preset = new CompanyPreset { name = kind, isIllegal = kind != "Grocer" },
        address = new NewAddress { evidenceEntry = new Evidence { evID = name } } });
input.isFocused = true;
Engine.Step(0.1f, KeyCode.LeftControl, KeyCode.O);
Console.WriteLine($"After Ctrl+O the player's note reads:\n{theirs.notes["note"]}");

// Three control rooms and a second board; the note loses the focus, then Ctrl+I and Ctrl+M.
foreach (var room in new[] { "Control room C", "Control room A", "Control room B" })
    CityData.Instance.controlRooms.Add(new NewAddress { name = room, evidenceEntry = new Evidence { evID = room } });
boards.Add(new Case());
input.isFocused = false;
Engine.Step(0.1f, KeyCode.LeftControl, KeyCode.I);
Engine.Step(0.1f, KeyCode.LeftControl, KeyCode.M);
foreach (var board in boards)
{
    Console.WriteLine($"Board {boards.IndexOf(board) + 1}:");
    foreach (var card in board.caseElements) Console.WriteLine($"  {card.id} at {card.v}, {card.color}");
}

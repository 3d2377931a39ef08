// Plays the host's part and no more: a new stand-in game, the plugin loaded as BepInEx loads it,
// and frames run by the stand-in engine.
using System;
using SoDBlackMarketPasswords;
using UnityEngine;

SessionData.NewGame();
new Plugin().Load();
var board = CasePanelController.Instance.activeCases[0];
var clear = DDSControls.Instance.clearModeFont;

// One note written with the password note's labels, one of the player's own.
var ours = new EvidenceStickyNote { evID = "ours", notes = { ["note"] = "Black market, Ace Pawn, 4821" } };
var theirs = new EvidenceStickyNote { evID = "theirs", notes = { ["note"] = "Ask the landlord about flat 3" } };
var windows = new[] { InterfaceController.Instance.SpawnWindow(ours), InterfaceController.Instance.SpawnWindow(theirs) };
var cards = new[] { CasePanelController.Instance.PinToCasePanel(board, ours), CasePanelController.Instance.PinToCasePanel(board, theirs) };
for (var i = 0; i < 12; i++) Engine.Step(0.1f);
for (var i = 0; i < 2; i++)
{
    var window = windows[i].GetComponentInChildren<StickyNoteController>(true).input.fontAsset == clear;
    var card = cards[i].GetComponentInChildren<TMPro.TextMeshProUGUI>(true).font == clear;
    Console.WriteLine($"\"{windows[i].passedEvidence.notes["note"]}\": window clear font {window}, card clear font {card}");
}

// A city with a few businesses; the player's note is focused and Ctrl+O is pressed.
void Business(string kind, bool illegal, string name, string password = "") =>
    CityData.Instance.companyDirectory.Add(new Company { name = name, password = password, preset = new CompanyPreset { name = kind, isIllegal = illegal },
        address = new NewAddress { name = name, evidenceEntry = new Evidence { evID = name } } });
Business("BlackMarketTrader", true, "Ace Pawn", "4821");
Business("BlackMarketTrader", true, "Night Owl Trading", "0357");
Business("WeaponsDealer", true, "Steel & Son", "7710");
Business("UndergroundClinic", true, "Dr. Vance", "2264");
Business("LoanShark", true, "Sal's Loans");
Business("Grocer", false, "Corner Shop");
var input = windows[1].GetComponentInChildren<StickyNoteController>(true).input;
input.isFocused = true;
Engine.Step(0.1f, KeyCode.LeftControl, KeyCode.O);
Console.WriteLine($"After Ctrl+O the player's note reads:\n{theirs.notes["note"]}");

// Three control rooms and a second board; the note loses the focus, then Ctrl+I and Ctrl+M.
foreach (var room in new[] { "Control room C", "Control room A", "Control room B" })
    CityData.Instance.controlRooms.Add(new NewAddress { name = room, evidenceEntry = new Evidence { evID = room } });
var boards = CasePanelController.Instance.activeCases;
boards.Add(new Case());
input.isFocused = false;
Engine.Step(0.1f, KeyCode.LeftControl, KeyCode.I);
Engine.Step(0.1f, KeyCode.LeftControl, KeyCode.M);
foreach (var b in boards)
{
    Console.WriteLine($"Board {boards.IndexOf(b) + 1}:");
    foreach (var card in b.caseElements) Console.WriteLine($"  {card.id} at {card.v}, {card.color}");
}

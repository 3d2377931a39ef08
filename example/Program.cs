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

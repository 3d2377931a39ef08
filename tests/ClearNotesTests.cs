/*
 * Checks what the plugin's config looks like after a load, and that its readable-note font reaches
 * only some notes. LoadTests reads the saved config file after each Load to see which defaults
 * were written, and when an F8 password key is replaced. ClearNotesTests opens and pins two sticky
 * notes whose texts differ only in the second line's leading spaces and case. It then steps the
 * engine and checks the fonts at set times.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class LoadTests : HostTest
{
    [Fact]
    public void FirstRunWritesDefaultsAndOnlyTheOldF8PairMoves()
    {
        // Wrapping the line in newlines makes it match a whole line, so a longer value that only
        // begins the same way does not pass.
        void Says(string line) => Assert.Contains("\n" + line + "\n", File.ReadAllText(Cfg));
        Load();
        Says("PasswordKey = O");
        Says("PasswordModifier = LeftControl");
        Says("GridSize = Cycle");

        // An F8 key with no modifier must become Ctrl+O. F8 with LeftAlt must be kept as written.
        Load("PasswordKey = F8\nPasswordModifier = None");
        Says("PasswordKey = O");
        Says("PasswordModifier = LeftControl");

        Load("PasswordKey = F8\nPasswordModifier = LeftAlt");
        Says("PasswordKey = F8");
    }
}

public class ClearNotesTests : HostTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyPasswordNotesTakeTheClearFont(bool readable)
    {
        Load("ReadableNotes = " + readable);
        // With ReadableNotes off, the expected font is null, so every font check below expects no
        // font to be set.
        var clear = readable ? DDSControls.Instance.clearModeFont : null;
        var board = CasePanelController.Instance.activeCases[0];
        TMP_InputField Open(Evidence note) => InterfaceController.Instance.SpawnWindow(note).GetComponentInChildren<StickyNoteController>(true).input;
        TextMeshProUGUI Pin(Evidence note) => CasePanelController.Instance.PinToCasePanel(board, note).GetComponentInChildren<TextMeshProUGUI>(true);
        var ours = new EvidenceStickyNote { notes = { ["note"] = "Flat 3\n  Loan shark, Sal's" } };
        var theirs = new EvidenceStickyNote { notes = { ["note"] = "Flat 3\nloan shark, Sal's" } };
        var (ourWindow, theirWindow, ourCard, theirCard) = (Open(ours), Open(theirs), Pin(ours), Pin(theirs));

        // The steps add up to 0.1 s with no window font yet, 0.25 s with the window font set, and
        // 1.35 s before the pinned card is checked, so the test requires a delay before each kind
        // of note changes.
        Engine.Step(0.1f);
        Assert.Null(ourWindow.fontAsset);
        Engine.Step(0.15f);
        Assert.Equal(clear, ourWindow.fontAsset);
        Assert.Equal(clear, ourWindow.textComponent.font);
        Assert.Null(theirWindow.fontAsset);

        Engine.Step(1.1f);
        Assert.Equal(clear, ourCard.font);
        // Auto-sizing on the card follows the setting directly, not the font.
        Assert.Equal(readable, ourCard.enableAutoSizing);
        Assert.Null(theirCard.font);
    }
}

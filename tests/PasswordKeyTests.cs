/*
 * Checks that Ctrl+O appends black-market passwords to the sticky note that has focus, one line
 * per business as kind, name and number. Lines holds the four entries expected by default, in
 * order. PinAllIllicit adds the other illegal kinds, one of them with no number. The separator
 * test reads the last line with each separator, and an empty or null separator leaves single
 * spaces.
 */
using SoDBlackMarketPasswords;
using UnityEngine;
using Xunit;

public class PasswordKeyTests : HostTest
{
    private const string Lines = "Black market, Ace, 11\nBlack market, Owl, 22\nWeapons dealer, Steel, 33\nUnderground clinic, Vance, 44";

    [Theory]
    [InlineData(KeyCode.LeftControl)]
    [InlineData(KeyCode.RightControl)]
    public void CtrlOAppendsThePasswordsToTheFocusedNote(KeyCode control)
    {
        Load();
        var note = Note("Flat 3", true);
        // Either Control key works, and the note's own text is kept, followed by a newline before
        // the passwords.
        Engine.Step(0.1f, control, KeyCode.O);
        Assert.Equal("Flat 3\n" + Lines, note.notes["note"]);
    }

    [Fact]
    public void OAloneOrNoFocusedNoteChangesNothing()
    {
        Load();
        var unfocused = Note("Flat 3", false);
        // Ctrl+O is pressed while the only note lacks focus. O is then pressed alone while a note
        // has focus, and both must leave the text unchanged.
        Ctrl(KeyCode.O);
        var focused = Note("Flat 4", true);
        Engine.Step(0.1f, KeyCode.O);
        Assert.Equal(("Flat 3", "Flat 4"), (unfocused.notes["note"], focused.notes["note"]));
    }

    [Fact]
    public void PinAllIllicitListsEveryIllegalBusinessByKind()
    {
        Load("PinAllIllicit = true");
        var note = Note("", true);
        Ctrl(KeyCode.O);
        Assert.Equal(Lines + "\nLoan shark, Sal\nGamblingDen, Dice, 55", note.notes["note"]);
    }

    [Theory]
    [InlineData(",", "Underground clinic, Vance, 44")]
    [InlineData("|", "Underground clinic | Vance | 44")]
    [InlineData("", "Underground clinic Vance 44")]
    [InlineData(null, "Underground clinic Vance 44")]
    public void SeparatorJoinsTheParts(string separator, string line)
    {
        Load();
        // Set after Load through the bound entry, whose setter also rewrites the config file.
        Plugin.Separator.Value = separator;
        var note = Note("", true);
        Ctrl(KeyCode.O);
        Assert.EndsWith("\n" + line, note.notes["note"]);
    }
}

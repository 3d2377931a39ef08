using System.Linq;
using UnityEngine;
using Xunit;

public class PinKeyTests : HostTest
{
    private static Case Board => CasePanelController.Instance.activeCases[0];

    private static string Ids(Case board) => string.Join(" ", board.caseElements.Select(e => e.id));

    [Theory]
    [InlineData("", "Ace Owl Steel Vance")]
    [InlineData("PinGatedWithClinic = false", "Vance")]
    [InlineData("PinAllIllicit = true", "Ace Owl Steel Vance Sal Dice")]
    public void CtrlIPinsTheIllegalBusinessesOnEachBoardOnce(string settings, string ids)
    {
        Load(settings + "\nIllicitColour = Red");
        CasePanelController.Instance.activeCases.Add(new Case());
        Ctrl(KeyCode.I);
        Ctrl(KeyCode.I);
        foreach (var board in CasePanelController.Instance.activeCases)
        {
            Assert.Equal(ids, Ids(board));
            Assert.All(board.caseElements, e => Assert.Equal(InterfaceControls.EvidenceColours.Red, e.color));
        }
    }

    [Fact]
    public void CtrlMPinsTheNextControlRoomByName()
    {
        // Rooms are added in the order C, A, B. With one pin per press, Ctrl+M must take them by
        // name, A and then B, and keep the earlier pin.
        Load("MaxControlRoomPins = 1");
        foreach (var room in new[] { "C", "A", "B" })
            CityData.Instance.controlRooms.Add(new NewAddress { name = room, evidenceEntry = new Evidence { evID = room } });
        Ctrl(KeyCode.M);
        Assert.Equal("A", Ids(Board));
        Ctrl(KeyCode.M);
        Assert.Equal("A B", Ids(Board));
        Assert.All(Board.caseElements, e => Assert.Equal(InterfaceControls.EvidenceColours.Green, e.color));
    }

    [Theory]
    [InlineData(false, "")]
    [InlineData(true, "Ace Owl Steel Vance")]
    public void AFocusedNoteStopsThePinKeysUnlessAllowed(bool allowed, string ids)
    {
        Load("PinWhileNoteFocused = " + allowed);
        Note("Flat 3", true);
        Ctrl(KeyCode.I);
        Assert.Equal(ids, Ids(Board));
    }

    [Fact]
    public void APressLaysItsCardsOutInAGridThatCyclesWhenPinnedAgain()
    {
        // Cycle starts Tight: 4 columns, 250 apart; GridSpacingY overrides the rows alone.
        Load("PinAllIllicit = true\nGridSpacingY = 500");
        Ctrl(KeyCode.I);
        // Six cards in four columns fill x from 0 to 3 × 250 = 750 on the first row. The fifth and
        // sixth cards wrap to y = −500.
        Assert.Equal("(0, 0) (250, 0) (500, 0) (750, 0) (0, -500) (250, -500)", string.Join(" ", Board.caseElements.Select(e => e.v)));

        // Taken off and pinned again: Normal, 6 columns, 350 apart.
        Board.caseElements.Clear();
        Ctrl(KeyCode.I);
        // Six columns hold all six cards in one row, so the last x is 5 × 350 = 1750 and no card
        // wraps.
        Assert.Equal("(0, 0) (350, 0) (700, 0) (1050, 0) (1400, 0) (1750, 0)", string.Join(" ", Board.caseElements.Select(e => e.v)));
    }
}

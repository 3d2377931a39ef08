namespace SoDBlackMarketPasswords
{
    /// <summary>
    /// Spacing of the tidy grid. Cycle starts Tight and moves to the next size each time the
    /// cards are taken off and pinned again.
    /// </summary>
    public enum GridSizePreset
    {
        Tight,
        Normal,
        Wide,
        Cycle,
    }
}

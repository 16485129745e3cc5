namespace Data
{
    /// <summary>
    /// A level's saved state: locked, unlocked but not played, or completed with 0 to 3 stars.
    /// </summary>
    public enum LevelState
    {
        Locked = -2,
        NotPlayed = -1,
        ZeroRank = 0,
        OneRank = 1,
        TwoRank = 2,
        ThreeRank = 3
    }
}

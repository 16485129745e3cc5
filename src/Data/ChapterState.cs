namespace Data
{
    /// <summary>
    /// A chapter's saved state.
    /// </summary>
    public enum ChapterState
    {
        Locked = -1,
        Unlocked = 0
    }
}

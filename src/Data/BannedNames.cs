namespace Data
{
    /// <summary>
    /// Words a ranking nickname may neither contain nor be part of.
    /// </summary>
    public static class BannedNames
    {
        public static readonly string[] Values =
        {
            "admin",
            "moderator",
            "support",
            "fuck",
            "shit",
            "bitch",
            "dupa",
            "kurwa"
        };
    }
}

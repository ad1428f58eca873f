namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies a time span of which to retrieve leaderboard
    /// records.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// The past 24 hours.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// The past 7 days.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All the records on the server up til this point in time.
        /// </summary>
        AllTime = 3,
    }

    /// <summary>
    /// Specifies the starting index of leaderboard records
    /// to retrieve.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// The records with the top scores should be returned. If
        /// you ask for 25 records, you'll get the top 25.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// The records centered around the current player's record.
        /// If you ask for 25 records, the 12 people above, the 12
        /// people below, and the player will be returned.
        /// </summary>
        PlayerCentered = 2,
    }

    /// <summary>
    /// The collection to load for leaderboard records.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public collection.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The social collection.
        /// </summary>
        Social = 2,
    }
}

namespace GooglePlayGames.BasicApi.Quests
{
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// The state of an milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// The milestone has not started. No progress has been made toward this milestone.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The milestone has not been completed. Some progress may or may not have been made toward
        /// the milestone.
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// The milestone has been completed but the player has not claimed the associated reward yet.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// The player has completed the milestone and claimed the associated reward.
        /// </summary>
        Claimed = 4,
    }
}

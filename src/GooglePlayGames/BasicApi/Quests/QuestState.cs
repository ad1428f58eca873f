namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The state of a quest.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 names no state.
        /// </summary>
        Upcoming = 1,

        Open = 2,

        Accepted = 3,

        Completed = 4,

        Expired = 5,

        Failed = 6,
    }
}

namespace GooglePlayGames.BasicApi.Quests
{
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// A status that describes the various failure modes for attemtped to claim a quest milestone.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// The milestone was claimed successfully. This is counted as a success.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The milestone could not be claimed because of bad input. This is mainly intended to
        /// cover scenarios when an invalid milestone instance is used or the client isn't
        /// connected to Play Games.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// The milestone could not be claimed because of an internal error. This should not be
        /// confused with a more specific status.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The milestone could not be claimed because the current player is not the quest's
        /// recipient.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The milestone could not be claimed because of a timeout. This isn't a definite failure.
        /// The operation may still succeed if retried.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The milestone could not be claimed because it has already been claimed.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// The milestone could not be claimed becaues it is in the completed but not claimed. This
        /// implies that a quest was used that did isn't store the correct claim token.
        /// </summary>
        MilestoneClaimFailed = 6,
    }
}

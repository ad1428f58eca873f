namespace GooglePlayGames.BasicApi.Quests
{
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// A status concerning the various failure modes for accepting a quest.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// The quest was accepted successfully. This is counted as a success.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The quest could not be accepted because of invalid input. This would maily cover
        /// scenarios when the client isn't connected to Play Games.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// The quest could not be accepted due to an internal error. This should not be confused
        /// with a more specific status.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The quest could not be accepted because the current player isn't the quest's recipient.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The quest could not be accepted because of a timeout. This isn't a definite failure.
        /// The operation may still succeed if retried.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The quest could not be accepted whilethe current player was outside the quest's time
        /// window.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The quest could not be accepted as the player must wait until the quest's start time.
        /// </summary>
        QuestNotStarted = 6,
    }
}

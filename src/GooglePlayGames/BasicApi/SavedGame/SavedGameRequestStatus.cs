namespace GooglePlayGames.BasicApi.SavedGame
{
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// Status codes related to saved games.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// Credit is given to the success of the operation.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Credit is given to a timeout error.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// Credit is given to an internal error.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// Credit is given to an authentication error.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Credit is given to a bad input error.
        /// </summary>
        BadInputError = -4,
    }
}

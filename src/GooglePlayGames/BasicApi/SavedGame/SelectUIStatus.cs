namespace GooglePlayGames.BasicApi.SavedGame
{
    using GooglePlayGames.OurUtils;

    /// <summary>
    /// Status codes for the Select UI.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// Credit is given for when user made selection in the UI.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// Credit is given when the user closes the UI.
        /// </summary>
        UserClosedUI = 2,

        /// <summary>
        /// Credit is given to an internal error.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// Credit is given to a timeout error.
        /// </summary>
        TimeoutError = -2,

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

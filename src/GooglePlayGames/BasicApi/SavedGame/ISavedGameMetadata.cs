namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;

    /// <summary>
    /// Represents metadata attached to a SavedGame.  You cannot create this call externally, and rather you must acquire it from
    /// ISavedGameClient.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Whether or not this saved game is currently open. A game is considered open if it is opened by <code>OpenWithAutomaticConflictResoluion</code>
        /// or by <code>OpenWithManualCconflictResolution</code>.  SavedGameMetadata.IsOpen will always be false when the 
        /// SavedGameMetadata is returned from <code>ShowSelectSavedGameUI</code> or <code>FetchAllSavedGames</code>.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Filename of the saved game.  This is unique per user.
        /// </summary>
        string Filename { get; }

        /// <summary>
        /// Optional description of the save game.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// URL to the cover image of the save game, if there is one.
        /// </summary>
        string CoverImageURL { get; }

        /// <summary>
        /// The total amount of the time played.
        /// </summary>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// When this save game was last modified, according to the server.
        /// </summary>
        DateTime LastModifiedTimestamp { get; }
    }
}

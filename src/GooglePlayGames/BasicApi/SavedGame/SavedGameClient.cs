namespace GooglePlayGames.BasicApi.SavedGame
{
    using System.Collections.Generic;

    /// <summary>
    /// The strategies for resolving a conflict on saved gmes.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Use the save that had more time played.
        /// </summary>
        UseLongestPlaytime = 0,

        /// <summary>
        /// Use the original save.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Use the unmerged save. This will unmerge all existing saves that were conflicting and
        /// replace them with this.  Most clients should prefer UseLongestPlaytime.  The exception
        /// to this really being if something was deleted, this resolution strategy becomes useful.
        /// </summary>
        UseUnmerged = 2,
    }

    /// <summary>
    /// Represents a saved game conflict resolver.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Chooses the given metadata.
        /// </summary>
        /// <param name="chosenMetadata">The chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Client for interacting with saved games.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Opens a saved game for a given filename.  If there is a conflict (more than one save exists under this filename)
        /// the given conflict resolution strategy will be used to determine what to save.
        /// </summary>
        /// <param name="filename">Filename of the saved game.  This is unique per user.</param>
        /// <param name="source">where to read the data from</param>
        /// <param name="resolutionStrategy">Resolution strategy to use if there is a conflict.</param>
        /// <param name="callback">The callback to be invoked on completion.</param>
        void OpenWithAutomaticConflictResolution(string filename,
            DataSource source, ConflictResolutionStrategy resolutionStrategy,
            System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens a saved game for a given filename.  If there is a conflict (more than one save exists under this filename).
        /// conflictCallback takes a conflict resolver, the original save, the data on the original save (if prefetched),
        /// the unmerged save, the data for the unmerged save (if prefetched) and will resolve the conflict based upon the
        /// callback.
        /// </summary>
        /// <param name="filename">Filename of the saved game.  This is unique per user.</param>
        /// <param name="source">where to read the data from</param>
        /// <param name="prefetchDataOnConflict">Whether or not data will be included on the resolve callback.</param>
        /// <param name="conflictCallback">Conflict callback to use to resolve the conflict.</param>
        /// <param name="completedCallback">The callback to be invoked on completion.</param>
        void OpenWithManualConflictResolution(string filename,
            DataSource source, 
            bool prefetchDataOnConflict,
            ConflictCallback conflictCallback,
            System.Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the binary data of a given saved game.
        /// </summary>
        /// <param name="metadata">Metadata of the saved game.</param>
        /// <param name="completedCallback">The callback to be invoked on completion.</param>
        void ReadBinaryData(ISavedGameMetadata metadata, System.Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Shows the native saved game selection UI.
        /// </summary>
        /// <param name="uiTitle">Title of the selection UI. This is required on iOS.</param>
        /// <param name="maxDisplayedSavedGames">Max displayed saved games.</param>
        /// <param name="showCreateSaveUI">Whether the create button is on the UI.</param>
        /// <param name="showDeleteSaveUI">Whether the delete button is on the UI.</param>
        /// <param name="callback">Callback to invoke once the interaction is done with the UI.</param>
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, System.Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Commits an update to a given Saved Game.  Updates are meant to be small and represent
        /// one pass over game state.
        /// </summary>
        /// <param name="metadata">Metadata of the saved game.</param>
        /// <param name="updateForMetadata">Update for the saved game.</param>
        /// <param name="updatedBinaryData">Updated binary data.</param>
        /// <param name="callback">The callback to be invoked on completion.</param>
        void CommitUpdate(ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData,
            System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Gets all saved games.
        /// </summary>
        /// <param name="source">where to load the data from</param>
        /// <param name="callback">The callback to be invoked once the saves are loaded.</param>
        void FetchAllSavedGames(DataSource source, System.Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes the underlying saved game from disk.
        /// </summary>
        /// <param name="metadata">Metadata of the saved game.</param>
        void Delete(ISavedGameMetadata metadata);
    }
}

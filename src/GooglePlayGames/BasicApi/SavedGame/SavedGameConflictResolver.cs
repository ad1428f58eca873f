namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Delegate for resolving a conflict when it comes in.
    /// </summary>
    /// <param name="resolver">Resolver to use to resolve the conflict.</param>
    /// <param name="original">Metadata where HasConflict is true.</param>
    /// <param name="originalData">Binary Data for original file.</param>
    /// <param name="unmerged">The unmerged Metadata.</param>
    /// <param name="unmergedData">Binary Data for the unmerged file.</param>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original,
        byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
}

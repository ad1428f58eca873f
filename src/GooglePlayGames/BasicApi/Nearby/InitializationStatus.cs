using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// The result of <c>INearbyConnectionClient.Initialize</c>.  Indicates
    /// whether the overall initialization status.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Indicates that the <c>INearbyConnectionClient</c> was initialized
        /// successfully.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates that there is a problem with the version of Nearby connections
        /// required.  An upgrade is required before this client can be initialized.
        /// </summary>
        VersionUpdateRequired,

        /// <summary>
        /// Indicates that there was some sort of internal error.  Possibly
        /// retrying the operation at a later time will succeed.
        /// </summary>
        InternalError
    }
}

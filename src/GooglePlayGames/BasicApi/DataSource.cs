using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The numbers are explicit, so ReadCacheOrNetwork is 0, the default of an unset DataSource
    /// field or parameter.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read data from the cache first and then try the network.  If there is data on disk but not in the cache already, it will be loaded from disk.
        /// </summary>
        ReadCacheOrNetwork = 0,
        /// <summary>
        /// Read data from the network only.  Disk and cache will be ignored.
        /// </summary>
        ReadNetworkOnly = 1
    }
}

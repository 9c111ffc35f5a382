namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source to use when loading data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Load data from the cache or the network, depending on available network connections.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Load data from the network only (ignore the cache completely). 
        /// </summary>
        ReadNetworkOnly,
    }
}

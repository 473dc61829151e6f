namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where to read data from when loading data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from cache, falling back to network
        /// if cached data doesn't exist.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read from the network only.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}

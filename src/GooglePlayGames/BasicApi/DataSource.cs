namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// ReadCacheOrNetwork is the first member, so it is the default value when unset.
  /// </summary>
  public enum DataSource
  {
    /// <summary>
    /// Read from the cache first, and if the contents are
    /// stale, then attempt a refresh from the data source.
    /// </summary>
    ReadCacheOrNetwork,

    /// <summary>
    /// Skips the cache and reads data from the network directly.
    /// This is considered the normal fetch from the server, and
    /// thus a failure would simply return a non-valid value.
    /// </summary>
    ReadNetworkOnly,
  }
}

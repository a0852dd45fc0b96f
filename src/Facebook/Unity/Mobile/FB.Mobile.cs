namespace Facebook.Unity.Mobile
{
  /// <summary>
  /// Interface to Facebook specific mobile functionality
  /// </summary>
  internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
  {
    /// <summary>
    /// The same three events appear in both interfaces: raw string messages here, a ResultContainer
    /// in the result handler.
    /// </summary>
    void OnAppInviteComplete(string message);

    void OnFetchDeferredAppLinkComplete(string message);
    void OnRefreshCurrentAccessTokenComplete(string message);
  }

  /// <summary>
  /// Abstraction of <see cref="IFacebookResultHandler"/> for mobile
  /// </summary>
  internal interface IMobileFacebookResultHandler : IFacebookResultHandler
  {
    void OnAppInviteComplete(ResultContainer resultContainer);

    void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

    void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
  }
}

namespace Facebook.Unity
{
  // Delegates for Facebook Events

  /// <summary>
  /// A generic Facebook delegate.
  /// </summary>
  /// <param name="result">
  /// An IResult representing the result of the operation.
  /// </param>
  public delegate void FacebookDelegate<T>(T result) where T : IResult;

  /// <summary>
  /// An Initialization delegate (used with Init).
  /// </summary>
  public delegate void InitDelegate();

  /// <summary>
  /// A HideUnity delegate.
  /// </summary>
  /// <param name="isUnityShown">
  /// True if Unity is shown, false otherwise.
  /// </param>
  public delegate void HideUnityDelegate(bool isUnityShown);

  /// <summary>
  /// Unknown is the first member, so it is the default value.
  /// </summary>
  internal enum FacebookUnityPlatform
  {
    Unknown,
    Android,
    IOS,
    WebGL,
    WebPlayer,
  }

  public enum OGActionType
  {
    SEND,
    ASKFOR,
    TURN
  }

  public enum ShareDialogMode
  {
    AUTOMATIC,
    NATIVE,
    WEB,
    FEED
  }

  /// <summary>
  /// HTTP method used for graph requests.
  /// </summary>
  public enum HttpMethod
  {
    /// <summary>
    /// GET is the first member, so it is the default value of HttpMethod.
    /// </summary>
    GET,
    POST,
    DELETE,
  }
}

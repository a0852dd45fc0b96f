namespace Facebook.Unity
{
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Base result of a Facebook operation.
  /// </summary>
  public interface IResult
  {
    /// <summary>
    /// Every result type below extends this, so error, cancellation and raw response are available
    /// on all of them.
    /// </summary>
    string Error { get; }

    IDictionary<string, object> ResultDictionary { get; }

    string RawResult { get; }

    bool Cancelled { get; }
  }

  /// <summary>
  /// Result that carries the id of its callback.
  /// </summary>
  internal interface IInternalResult : IResult
  {
    /// <summary>
    /// Internal, so callback ids stay out of reach of code outside this assembly.
    /// </summary>
    string CallbackId { get; }
  }

  /// <summary>
  /// Result of refreshing the current access token.
  /// </summary>
  public interface IAccessTokenRefreshResult : IResult
  {
    AccessToken AccessToken { get; }
  }

  /// <summary>
  /// Result of fetching an app link.
  /// </summary>
  public interface IAppLinkResult : IResult
  {
    string Url { get; }

    string TargetUrl { get; }

    string Ref { get; }

    IDictionary<string, object> Extras { get; }
  }

  /// <summary>
  /// Result of an app request.
  /// </summary>
  public interface IAppRequestResult : IResult
  {
    string RequestID { get; }

    IEnumerable<string> To { get; }
  }

  /// <summary>
  /// Result of a graph request.
  /// </summary>
  public interface IGraphResult : IResult
  {
    /// <summary>
    /// Adds a list form and a texture beside the dictionary inherited from IResult.
    /// </summary>
    IList<object> ResultList { get; }

    Texture2D Texture { get; }
  }

  /// <summary>
  /// Result of creating a group.
  /// </summary>
  public interface IGroupCreateResult : IResult
  {
    string GroupId { get; }
  }

  /// <summary>
  /// Result of a login.
  /// </summary>
  public interface ILoginResult : IResult
  {
    AccessToken AccessToken { get; }
  }

  /// <summary>
  /// Result of a payment.
  /// </summary>
  public interface IPayResult : IResult
  {
    /// <summary>
    /// A numeric code, unlike the string Error inherited from IResult.
    /// </summary>
    long ErrorCode { get; }
  }

  /// <summary>
  /// Result of a share.
  /// </summary>
  public interface IShareResult : IResult
  {
    string PostId { get; }
  }
}

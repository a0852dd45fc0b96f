/*
 * Declares internal contracts for the Play Games client: creating platform configurations and
 * token clients, a progress-report delegate, and token access, including an asynchronous ID token
 * request.
 */
namespace GooglePlayGames
{
  using System;
  using GooglePlayGames.BasicApi;
  using GooglePlayGames.Native;
  using GooglePlayGames.Native.PInvoke;

  internal interface IClientImpl
  {
    GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

    TokenClient CreateTokenClient(bool reset);
  }

  internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);

  internal interface TokenClient
  {
    string GetEmail();

    string GetAccessToken();

    void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);

    void SetRationale(string rationale);
  }
}

// Stand-in for the Facebook SDK for Unity: no network and no one logged in; each call answers at once with a result built from the call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            onInitComplete();
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("[Facebook] sharing link " + contentURL + ", title \"" + contentTitle + "\", text \"" + contentDescription + "\", picture " + photoURL);
            callback(new FacebookResult(new Dictionary<string, object> { { "link", contentURL.ToString() }, { "title", contentTitle } }, null));
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            // The app was not opened from a link.
            callback(new FacebookResult(new Dictionary<string, object> { { "url", "" } }, null));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                callback(new FacebookResult(new Dictionary<string, object>(), "no access token: no one is logged in"));
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                // The app was not installed through a link.
                callback(new FacebookResult(new Dictionary<string, object> { { "url", "" } }, null));
            }
        }
    }

    internal class FacebookResult : IShareResult, IAppLinkResult, IAccessTokenRefreshResult
    {
        public FacebookResult(IDictionary<string, object> resultDictionary, string error)
        {
            ResultDictionary = resultDictionary;
            RawResult = "{" + string.Join(",", resultDictionary.Select(pair => "\"" + pair.Key + "\":\"" + pair.Value + "\"")) + "}";
            Error = error;
        }

        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
        /// <summary>
        /// This is always false in this stub; in the real SDK a result is cancelled when the user
        /// closes a dialog, such as the share dialog, without finishing it.
        /// </summary>
        public bool Cancelled { get { return false; } }
        /// <summary>
        /// This is always null here because nothing is posted; the real share result carries the id
        /// of the post when one was made.
        /// </summary>
        public string PostId { get { return null; } }
        public AccessToken AccessToken { get { return null; } }
        public string Url { get { return ResultDictionary.TryGetValue("url", out object url) ? (string)url : null; } }
        public string TargetUrl { get { return null; } }
        public string Ref { get { return null; } }
        public IDictionary<string, object> Extras { get { return null; } }
    }

    public class AccessToken
    {
    }

    internal class ResultContainer
    {
    }

    internal interface IFacebookCallbackHandler
    {
    }

    internal interface IFacebookResultHandler
    {
    }

    internal static class Constants
    {
        public static bool IsMobile
        {
            get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
        }
    }
}

namespace Facebook.Unity.Example
{
    internal abstract class MenuBase : MonoBehaviour
    {
        protected abstract void GetGui();

        protected void OnGUI()
        {
            GetGui();
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("[Facebook] result: error: " + result.Error);
            }
            else if (result.Cancelled)
            {
                Debug.Log("[Facebook] result: cancelled: " + result.RawResult);
            }
            else
            {
                Debug.Log("[Facebook] result: " + result.RawResult);
            }
        }
    }
}

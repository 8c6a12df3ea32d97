// Stand-in for the Facebook SDK: Init succeeds, app events print, a shared link answers done with no post id.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string PostId { get; }
    }

    public static class FB
    {
        class ShareResult : IShareResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
            public string PostId { get; set; }
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("Facebook initialized");
            // The hide-Unity callback is never used here, while the Facebook SDK calls it when its
            // dialogs pause and resume the game.
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook ActivateApp");
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("Facebook share " + contentURL + " \"" + contentTitle + "\": done");
            callback(new ShareResult());
        }
    }
}

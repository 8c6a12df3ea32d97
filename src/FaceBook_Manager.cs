using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System;
using System.Collections.Generic;

public class FaceBook_Manager : MonoBehaviour
{
    public static FaceBook_Manager Instance;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	IEnumerator Start ()
    {
        yield return null;

        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
	}

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    #region  피드 공유
    // !!!Deprecation FaceBook FeedShare API!!!
    public void ShareLink()
    {
        FB.ShareLink(
        new Uri("https://www.facebook.com/ExampleGameCommunity/"),
        "Jewel Witch",
        "☆ Play sweet puzzles in a wonderful world full of Jewels.",
        new Uri("https://images.example/share_image.png"),
        ShareCallback);
    }

    void ShareCallback(IShareResult result)
    {
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else
        {
            if (!String.IsNullOrEmpty(result.PostId))
            {
                // Print post identifier of the shared content
                Debug.Log(result.PostId);
            }
            // Share succeeded, with or without a post id
            Debug.Log("ShareLink success!");
            GameManager.Instance.m_GameData.MyGold += 1000;
            SecurityPlayerPrefs.SetInt("MyGold", GameManager.Instance.m_GameData.MyGold);
            WorldMapUI.instance.MyGold.text = GameManager.Instance.m_GameData.MyGold.ToString();
        }
    }
    #endregion
}

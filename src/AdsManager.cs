/*
 * Wraps the Appodeal ad SDK in a persistent singleton. Start initializes the SDK for three ad
 * types, and each Show method displays an ad only if one is already loaded.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Start combines the three type values with bitwise OR, so each value must occupy its own bit.
    /// </summary>
    private const int InterstitialAd = 1;
    private const int VideoAd = 2;
    private const int RewardedVideoAd = 128;

    public static AdsManager Instance;

    public string AppKey;

	void Awake ()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }
	}

    void Start ()
    {
        Appodeal.initialize(AppKey, InterstitialAd | VideoAd | RewardedVideoAd);
    }

    public void ShowInterstitial()
    {
        if (Appodeal.isLoaded(InterstitialAd))
        {
            Appodeal.show(InterstitialAd);
        }
    }

    public bool IsInterstitialLoaded()
    {
        return (Appodeal.isLoaded(InterstitialAd));
    }

    public void ShowVideo()
    {
        if (Appodeal.isLoaded(VideoAd))
        {
            Appodeal.show(VideoAd);
        }
    }

    public void ShowRewardedVideo()
    {
        // Falls back to a plain video ad when no rewarded video is loaded.
        if (Appodeal.isLoaded(RewardedVideoAd))
        {
            Appodeal.show(RewardedVideoAd);
        }
        else if (Appodeal.isLoaded(VideoAd))
        {
            Appodeal.show(VideoAd);
        }
    }
}

using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Rewarded videos: one is loaded at Start and again after each close; kept across scenes.
/// </summary>
public class Start_Admob : MonoBehaviour
{
    public static Start_Admob Instance { get; private set; }
    public string rewardedAdUnitId;
    private RewardedAd rewardedAd;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        LoadRewardVideo();
    }

    private void LoadRewardVideo()
    {
        rewardedAd = new RewardedAd(rewardedAdUnitId);
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.OnAdClosed += HandleAdClosed;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }

    public bool RewardVideoIsLoaded()
    {
        return rewardedAd != null && rewardedAd.IsLoaded();
    }

    public void ShowRewardVideo()
    {
        if (RewardVideoIsLoaded())
            rewardedAd.Show();
    }

    // In a level the reward doubles the run's stars; in the menu it gives 20 stars.
    private void HandleUserEarnedReward(object sender, Reward reward)
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            BuyIslandsController.Instance.AddStarsButton(20);
        }
        else
        {
            StarController.Instance.adsIsShowed = true;
            StarController.Instance.ShowStarInGameOver();
        }
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        LoadRewardVideo();
    }
}

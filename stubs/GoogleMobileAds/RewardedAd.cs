// Stand-in for the AdMob rewarded video (GoogleMobileAds.Api): a video is loaded as soon as it is
// asked for; Show raises rewarded, then closed. It shows nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class RewardedAd
    {
        bool loaded;

        public RewardedAd(string adUnitId) { }

        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("Rewarded video shown");
            OnUserEarnedReward?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

/*
 * Wraps GoogleAnalyticsV4 in one instance kept across scene loads. It starts the session at Start,
 * and each button method logs one event with its category, action, label and a value of 1.
 */
using UnityEngine;

/// <summary>
/// Sends the game's analytics session and events; kept across scenes.
/// </summary>
public class My_GoogleAnalytics : MonoBehaviour
{
    public static My_GoogleAnalytics Instance { get; private set; }
    public GoogleAnalyticsV4 googleAnalytics;

    private void Awake()
    {
        // Later copies are destroyed, so Instance keeps pointing to the first one.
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
        googleAnalytics.StartSession();
    }

    public void Button_Stop_Session()
    {
        googleAnalytics.StopSession();
    }

    public void Click_Show_Rewaerd_Video()
    {
        googleAnalytics.LogEvent("Ads", "Click_Show_Reward_Video", "MainMenu", 1);
    }

    public void Buy_ADS()
    {
        googleAnalytics.LogEvent("Purchase", "Buy_No_ADS", "Shop", 1);
    }

    public void Return_CoinsOnCloud()
    {
        googleAnalytics.LogEvent("Cloud", "Return_Coins", "SavedGame", 1);
    }
}

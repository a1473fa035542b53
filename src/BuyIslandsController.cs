using UnityEngine;

/// <summary>
/// Adds stars to the saved total from the menu and refreshes the menu's star count.
/// </summary>
public class BuyIslandsController : MonoBehaviour
{
    public static BuyIslandsController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void AddStarsButton(int value)
    {
        PlayerPrefs.SetInt("Star", PlayerPrefs.GetInt("Star") + value);
        MainMenuController.Instance.UpdateStarValues();
    }
}

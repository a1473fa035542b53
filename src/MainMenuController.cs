using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved star total (PlayerPrefs "Star") in the main menu.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public static MainMenuController Instance { get; private set; }
    public Text starText;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        UpdateStarValues();
    }

    public void UpdateStarValues()
    {
        starText.text = PlayerPrefs.GetInt("Star").ToString();
    }
}

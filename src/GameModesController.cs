using UnityEngine;
using UnityEngine.SceneManagement;

//Powers game modes. 

public class GameModesController : MonoBehaviour
{
    //Access to controller
    public static GameModesController Instanse { get; private set; }

    public int currentGameMode;

    private void Awake()
    {
        //If there is no instance set instance to the current controller
        if (Instanse == null)
        {
            Instanse = this;
            // The surviving instance persists across scene loads, so the chosen mode carries
            // between scenes.
            DontDestroyOnLoad(gameObject);
        }
        //Destroy the duplicate
        else if (this != Instanse)
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 when "GameMode" was never saved, so a first session starts
        // in mode 0.
        currentGameMode = PlayerPrefs.GetInt("GameMode");
    }

    public void ChangeMode(int modeCount)
    {
        currentGameMode = modeCount;
        PlayerPrefs.SetInt("GameMode", currentGameMode);
        // The same value is also stored under "StartingPage", so both keys always hold the last
        // chosen mode.
        PlayerPrefs.SetInt("StartingPage", modeCount);
    }
}

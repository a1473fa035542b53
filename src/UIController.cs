/*
 * Holds the handlers that UI buttons call. Most of them forward to a singleton such as
 * GameManager, SoundController, GameModesController or StarController and play the click sound.
 * Loading a scene through LoadSceneButton first stores the current game mode under StartingPage in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public void ToolKickButton(bool isKick)
    {
        // One bool drives both the saw's pressed state and the tool animation; toolAnim is
        // assigned in ToolController.Start, so that must run first.
        SawController.isPressed = isKick;
        ToolController.toolAnim.SetBool("IsKick", isKick);
        // Raised on every call, whether isKick is true or false.
        TutorialController.isTotorialKick = true;
    }

    public void TapButton()
    {
        ToolController.isCut = true;
    }

    public void LoadSceneButton(string sceneName)
    {
        // Written before the load is requested, so the value is stored even if the load is slow.
        PlayerPrefs.SetInt("StartingPage", GameModesController.Instanse.currentGameMode);
        SELNONO_ScenesLoader.Instance.Load_Scene(sceneName, true);
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
    }
    
    public void PauseButton()
    {
        GameManager.Instance.Pause();
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
    }

    public void ChangeGameModeButton(int modeCount)
    {
        GameModesController.Instanse.ChangeMode(modeCount);
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
    }

    public void PlayButton()
    {
        // Mode n loads scene Level_{n+1} for modes 0 to 6, e.g. mode 3 loads Level_4. The click
        // sound here plays in addition to the one inside LoadSceneButton.
        switch (GameModesController.Instanse.currentGameMode)
        {
            case 0:
                LoadSceneButton("Level_1");
                break;
            case 1:
                LoadSceneButton("Level_2");
                break;
            case 2:
                LoadSceneButton("Level_3");
                break;
            case 3:
                LoadSceneButton("Level_4");
                break;
            case 4:
                LoadSceneButton("Level_5");
                break;
            case 5:
                LoadSceneButton("Level_6");
                break;
            case 6:
                LoadSceneButton("Level_7");
                break;
        }
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
    }

    public void SoundButton(Image image)
    {
        SoundController.Instance.SoundButton(image);
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
    }

    public void MusicButton(Image image)
    {
        SoundController.Instance.MusicButton(image);
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
    }

    public void Bt_ShowLeaderbord(string Name_Scene)
    {
        // Passes the scene name straight through to the leaderboard singleton, with no click
        // sound.
        Leaderboard.Instance.ShowLeaderboard(Name_Scene);
        
    }

    public void ExitButton()
    {
        SoundController.Instance.PlayAudio(SoundController.Instance.buttonClickSound);
        // The analytics session is stopped before Application.Quit.
        My_GoogleAnalytics.Instance.Button_Stop_Session();
        Application.Quit();
    }

    public void ContinueButton()
    {
        // The ad-shown flag is cleared before play resumes through GameManager.
        StarController.Instance.adsIsShowed = false;
        GameManager.Instance.Continue();
    }

    public void OpenURLButton(string URL)
    {
        Application.OpenURL(URL);
    }

    public void OpenMoreGamesButton()
    {
        Application.OpenURL("https://moregames.example/");
    }

    public void RestartTestButton(string sceneName)
    {
        // Loads synchronously through SceneManager, skipping the scene loader and the StartingPage
        // write.
        SceneManager.LoadScene(sceneName);
    }

    public void Get20starsButton()
    {
    }

    public void GetX2starsButton()
    {
        StarController.Instance.Status_RewContButton(false);
        // The reward button state is switched off first, then the reward video is requested.
        Start_Admob.Instance.ShowRewardVideo();
    }

    public void Close_Panel_double_coins()
    {
        StarController.Instance.GiveRewardToPlayer2();
    }
}

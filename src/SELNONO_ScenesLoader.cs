using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes for the menu's buttons; kept across scenes.
/// </summary>
public class SELNONO_ScenesLoader : MonoBehaviour
{
    public static SELNONO_ScenesLoader Instance { get; private set; }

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

    public void Load_Scene(string sceneName, bool showLoading)
    {
        SceneManager.LoadScene(sceneName);
    }
}

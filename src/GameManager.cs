/*
 * Holds one level's state for the other scripts through the static Instance. Awake records the
 * scene name, and Start copies the conveyor speed and sets the heart count to the number of icons.
 * ActivateHeart lowers that count and KickItem raises it, each hiding or showing the icon at that
 * index. Game over opens when the count reaches zero, and Continue restores every heart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level state shared by the level scripts: conveyor speed, pause, hearts and game over.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    [HideInInspector] public string sceneName;
    public string currentItemTag;
    public float conveyorSpeed;
    [HideInInspector] public float tempSpeed;
    [HideInInspector] public bool isPaused, isPauseFlag, isGameOver, isHeartAnim, isGameOverZone, isAddHeart;
    public GameObject[] hearts;
    public GameObject pausePanel, gameOverPanel;
    int heartCount;

    /// <summary>
    /// The tool's animator, the one ToolController keeps.
    /// </summary>
    public Animator toolAnim
    {
        get { return ToolController.toolAnim; }
    }

    void Awake()
    {
        Instance = this;
        sceneName = SceneManager.GetActiveScene().name;
    }

    void Start()
    {
        tempSpeed = conveyorSpeed;
        heartCount = hearts.Length;
    }

    /// <summary>
    /// Hearts go from the end: with three, calls hide index 2, then 1, then 0, and the third call
    /// opens game over. After that, further calls do nothing.
    /// </summary>
    public void ActivateHeart()
    {
        if (isGameOver) return;
        heartCount--;
        hearts[heartCount].SetActive(false);
        isHeartAnim = true;
        Invoke("StopHeartAnim", 1f);
        if (heartCount == 0)
        {
            isGameOver = true;
            gameOverPanel.SetActive(true);
            StarController.Instance.ShowStarInGameOver();
        }
    }

    private void StopHeartAnim()
    {
        isHeartAnim = false;
    }

    /// <summary>
    /// What a kicked item gives, by its tag: a star, the slow motion of a clock or a heart back.
    /// </summary>
    public void KickItem(GameObject item)
    {
        switch (item.tag)
        {
            case "Star":
                StarController.Instance.AddStar();
                break;
            case "Clock":
                TimeController.Instance.isSlowMo = true;
                SoundController.Instance.StopAudio();
                break;
            case "Heart":
                // The next hidden icon comes back, up to the full count. isAddHeart is set even
                // when every heart is already shown.
                if (heartCount < hearts.Length)
                {
                    hearts[heartCount].SetActive(true);
                    heartCount++;
                }
                isAddHeart = true;
                break;
        }
    }

    public void Pause()
    {
        isPaused = !isPaused;
        pausePanel.SetActive(isPaused);
        // Each call toggles pause, and a timeScale of 0 stops scaled time until the next call.
        Time.timeScale = isPaused ? 0f : 1f;
    }

    public void Continue()
    {
        StarController.Instance.MinusStars();
        heartCount = hearts.Length;
        foreach (var heart in hearts)
        {
            heart.SetActive(true);
        }
        gameOverPanel.SetActive(false);
        isGameOver = false;
    }
}

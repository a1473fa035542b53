/*
 * Runs a timed slow-motion effect. While isSlowMo is set and play is not paused, pause-flagged, in
 * the heart animation or over, each frame holds the conveyor at half speed, slows stumps and
 * spawning, and drains a budget shown on a slider. When the budget runs out, ResetSpeed hands off
 * to FixedUpdate, which eases speed back: stumpSpeed in Level_4, and conveyorSpeed toward
 * tempSpeed in other scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{
    public static TimeController Instance { get; private set; }
    public Slider slowMoSlider;
    private float startSlowMoValue;
    /// <summary>
    /// Drained by 0.5 per active Update, so 300 lasts 600 frames, about ten seconds at 60 fps.
    /// </summary>
    private float slowMoValue = 300f;
    [HideInInspector] public bool isSlowMo;
    public bool isLerp;
    private string currentSceneName;
    private bool isSpeedHalved;
    private float slowMoSpeed;

    void Awake()
    {
        Instance = this;
        // Cached once so FixedUpdate can choose between the stump and the conveyor easing path.
        currentSceneName = SceneManager.GetActiveScene().name;
    }

    void Start()
    {
        isSpeedHalved = false;
        startSlowMoValue = slowMoValue;
        isSlowMo = false;
        Time.timeScale = 1.0f;

        slowMoSlider.maxValue = startSlowMoValue;

        isLerp = false;
    }

    void Update()
    {
        if (isSlowMo && !GameManager.Instance.isPaused && !GameManager.Instance.isPauseFlag && !GameManager.Instance.isHeartAnim && !GameManager.Instance.isGameOver)
            IsSlowMo();
    }

    void FixedUpdate()
    {
        if (isLerp && !isSlowMo)
        {
            if (currentSceneName == "Level_4")
            {
                // Closes 5% of the remaining gap per physics step, e.g. 0.6 becomes 0.6175, then
                // about 0.6341.
                StumpMove.stumpSpeed = Mathf.Lerp(StumpMove.stumpSpeed, 0.95f, 0.05f);
                if (Mathf.Approximately(StumpMove.stumpSpeed, 0.95f))
                    isLerp = false;
            }
            else
            {
                GameManager.Instance.conveyorSpeed = Mathf.Lerp(GameManager.Instance.conveyorSpeed, GameManager.Instance.tempSpeed, 0.05f);
                if (GameManager.Instance.conveyorSpeed == GameManager.Instance.tempSpeed)
                    isLerp = false;
            }
        }
    }

    public void IsSlowMo()
    {
        slowMoSlider.gameObject.SetActive(true);
        // Halving only on the first slow-mo frame stops later frames from halving again: a speed
        // of 4 becomes 2 and stays 2.
        if (!isSpeedHalved)
        {
            isSpeedHalved = true;
            slowMoSpeed = GameManager.Instance.conveyorSpeed / 2f;
        }
        GameManager.Instance.conveyorSpeed = slowMoSpeed;
        SpawnController.spawnOffset = 1.2f;
        StumpMove.stumpSpeed = 0.6f;
        slowMoValue -= 0.5f;

        if (slowMoValue <= 0)
        {
            // After the reset, UpdateSlowMoSlider shows the refilled value on the slider that is
            // now hidden.
            ResetSpeed();
        }

        UpdateSlowMoSlider();
    }

    private void UpdateSlowMoSlider()
    {
        slowMoSlider.value = slowMoValue;
    }

    public void ResetSpeed()
    {
        isSpeedHalved = false;
        isSlowMo = false;
        // With isSlowMo now false, this lets FixedUpdate start the ramp back to normal speed.
        isLerp = true;
        slowMoValue = startSlowMoValue;
        slowMoSlider.gameObject.SetActive(false);
        SpawnController.spawnOffset = 0;
    }
}

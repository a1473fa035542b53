/*
 * Runs a tutorial for each scene, with progress held in PlayerPrefs under "Tutorial" plus the
 * scene name. At 0 it disables normal controllers, spawns one item and stops the conveyor after
 * stopTime[0] to show the hint and kick button. Kick presses arrive through the static
 * isTotorialKick flag. The first press restarts the conveyor, spawns a second item and stops it
 * again. The third press resumes for good and restores normal play. At 1, normal play starts at
 * once.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    [Tooltip("Object Index length must be is: \n[0] = Pause Button \n[1] = TimeController \n[2] = SpawnController")]
    public GameObject[] nomalGameControllers;
    public GameObject tutorialImage;
    public GameObject kickButton;
    public GameObject item;
    public Transform spawnTransform;
    /// <summary>
    /// Needs at least two entries: index 0 is read in Start and index 1 after the first kick.
    /// </summary>
    public float[] stopTime;
    public static bool isTotorialKick;
    private int tutorialTapCounter;

    void Start()
    {
        isTotorialKick = false;

        tutorialTapCounter = 0;
        // A stored value other than 0 or 1 leaves every object as it was set in the editor.
        switch (PlayerPrefs.GetInt("Tutorial" + GameManager.Instance.sceneName))
        {
            case 0:
                CurrentMode(false);
                kickButton.SetActive(false);
                tutorialImage.SetActive(false);
                CreateItem();
                Invoke("StopConveyor", stopTime[0]);
                break;
            case 1:
                CurrentMode(true);
                tutorialImage.SetActive(false);
                kickButton.SetActive(true);
                break;
        }
    }

    void Update()
    {
        // The flag is cleared as soon as it is read, so one press advances the counter once.
        if (PlayerPrefs.GetInt("Tutorial" + GameManager.Instance.sceneName) == 0 && isTotorialKick)
        {
            isTotorialKick = false;
            tutorialTapCounter++;
            switch (tutorialTapCounter)
            {
                case 1:
                    Invoke("MoveConveyor", 0.3f);
                    Invoke("CreateItem", 0.5f);
                    // All three delays count from this press: the conveyor moves at 0.3 s and the
                    // item spawns at 0.5 s.
                    Invoke("StopConveyor", stopTime[1]);
                    break;

                // A second press (counter 2) matches no case and only uses up the flag.
                case 3:
                    Invoke("MoveConveyor", 0.3f);
                    CurrentMode(true);
                    kickButton.SetActive(true);
                    // Finishing any level's tutorial marks Level_1 to Level_7 as done together.
                    PlayerPrefs.SetInt("TutorialLevel_1", 1);
                    PlayerPrefs.SetInt("TutorialLevel_2", 1);
                    PlayerPrefs.SetInt("TutorialLevel_3", 1);
                    PlayerPrefs.SetInt("TutorialLevel_4", 1);
                    PlayerPrefs.SetInt("TutorialLevel_5", 1);
                    PlayerPrefs.SetInt("TutorialLevel_6", 1);
                    PlayerPrefs.SetInt("TutorialLevel_7", 1);
                    break;
            }
        }
    }

    private void CurrentMode(bool isActive)
    {
        foreach (var item in nomalGameControllers)
        {
            item.SetActive(isActive);
        }
    }

    private void CreateItem()
    {
        GameObject currentItem = Instantiate(item);
        currentItem.transform.position = spawnTransform.position;
    }

    private void StopConveyor()
    {
        // Zero halts the belt; MoveConveyor later restores tempSpeed.
        GameManager.Instance.conveyorSpeed = 0;
        tutorialImage.SetActive(true);
        kickButton.SetActive(true);

    }

    private void MoveConveyor()
    {
        GameManager.Instance.conveyorSpeed = GameManager.Instance.tempSpeed;
        tutorialImage.SetActive(false);
        // From the third press on, the kick button stays visible because normal play uses it.
        if (tutorialTapCounter < 3)
            kickButton.SetActive(false);
    }
}

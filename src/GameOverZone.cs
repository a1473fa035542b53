using UnityEngine;

public class GameOverZone : MonoBehaviour
{
    //It detects collision between items and the game over zone
    private void OnTriggerEnter(Collider collision)
    {
        //If the item has the current item tag, activate the heart.
        if (collision.gameObject.tag == GameManager.Instance.currentItemTag)
        {
            // Matching is by tag only, so any object carrying the current item tag costs a heart.
            GameManager.Instance.isGameOverZone = true;
            GameManager.Instance.ActivateHeart();
        }

        //If the item is a clock, stop ticktock sound
        if (collision.gameObject.tag == "Clock")
        {
            // Runs independently of the heart check, so a clock that is also the current item does
            // both.
            SoundController.Instance.StopAudio();
        }
    }
}

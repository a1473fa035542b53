/*
 * Each physics step pushes the rigidbody along world Z at the shared static stumpSpeed, and zeroes
 * its velocity while the game is paused, pause-flagged or over.
 */
using UnityEngine;

public class StumpMove : MonoBehaviour
{
    public Rigidbody sutmpRB;
    /// <summary>
    /// Static, so all stumps share one speed; TimeController drops it to 0.6 in slow motion and
    /// eases it back to 0.95.
    /// </summary>
    public static float stumpSpeed;

	void Start ()
    {
        stumpSpeed = 0.95f;
	}
	
	void FixedUpdate ()
    {
        if (sutmpRB != null && !GameManager.Instance.isPaused && !GameManager.Instance.isPauseFlag && !GameManager.Instance.isGameOver)
        {
            sutmpRB.velocity = new Vector3(0f, 0f, stumpSpeed);
        }
        else if (sutmpRB != null)
        {
            if (GameManager.Instance.isPaused || GameManager.Instance.isPauseFlag || GameManager.Instance.isGameOver)
                sutmpRB.velocity = new Vector3(0f, 0f, 0f);
        }
    }
}

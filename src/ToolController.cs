/*
 * Publishes the tool Animator in the static toolAnim, using the assigned gunAnim if it is set and
 * this object's own Animator otherwise. Its methods play sounds, set the shared isCut flag, pulse
 * the force object and forward taps.
 */
using UnityEngine;

public class ToolController : MonoBehaviour
{
	public static Animator toolAnim;
    public Animator gunAnim;
    public GameObject force;
    public static bool isCut;
    public SneakerTapController sneakerTapController;

    void Start()
    {
        if (gunAnim != null)
        {
            toolAnim = gunAnim;
        }else
		{
            toolAnim = GetComponent<Animator>();
        }
    }

    public void PlayWaitAudio()
    {
        SoundController.Instance.PlayAudio(SoundController.Instance.wipeSound);
    }

    public void PlayKickAudio()
    {
        SoundController.Instance.PlayAudio(SoundController.Instance.kickSound);
    }

    public void Cut()
    {
        isCut = true;
    }

    public void AddToolForce()
    {
        force.SetActive(true);
        // Invoke finds DisableForce by its name, so renaming that method breaks the 0.2 s
        // switch-off.
        Invoke("DisableForce", 0.2f);
    }

    private void DisableForce()
    {
        force.SetActive(false);
    }

    public void SneakerTap()
    {
        sneakerTapController.Tap();
    }
}

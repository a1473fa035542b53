using UnityEngine;

/// <summary>
/// The kick of a sneaker level: a tap pulses the sneaker's own force object.
/// </summary>
public class SneakerTapController : MonoBehaviour
{
    public GameObject force;

    public void Tap()
    {
        force.SetActive(true);
        // Like the tool's force, it stays active for 0.2 seconds.
        Invoke("DisableForce", 0.2f);
    }

    private void DisableForce()
    {
        force.SetActive(false);
    }
}

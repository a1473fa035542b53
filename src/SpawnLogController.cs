/*
 * Whenever a Stump-tagged collider leaves this trigger, spawns a new longLog at a fixed world
 * position.
 */
using UnityEngine;

public class SpawnLogController : MonoBehaviour
{
    public GameObject longLog;

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Stump")
        {
            GameObject tempLog = Instantiate(longLog);
            tempLog.transform.position = new Vector3(0, 1.85f, -7.22f);
        }
    }
}

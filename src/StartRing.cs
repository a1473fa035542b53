/*
 * Once at start, gives the object either a random y scale between 60 and 150 or a random z
 * position from Random.Range(-1.9f, -2.3f).
 */
using UnityEngine;

public class StartRing : MonoBehaviour
{
    public bool isScale;

    void Start()
    {
        if (isScale)
        {
            transform.localScale = new Vector3(transform.localScale.x, Random.Range(60f, 150f), transform.localScale.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, Random.Range(-1.9f, -2.3f));
        }
    }
}

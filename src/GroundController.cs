/*
 * Detaches each object tagged Splinter that collides with this ground and destroys it two seconds
 * later.
 */
using UnityEngine;

public class GroundController : MonoBehaviour
{
    //Deletes splinters coliding on the ground
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Splinter")
        {
            // Unparenting lets the splinter stay and fall apart from its former parent.
            collision.gameObject.transform.parent = null;
            Destroy(collision.gameObject, 2);
        }
    }
}

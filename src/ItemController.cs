using UnityEngine;

public class ItemController : MonoBehaviour
{
    //Aligns item with conveyor
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Conveyor")
        {
            // Parenting makes the item inherit the conveyor's movement; it stays parented until
            // another conveyor collision.
            this.transform.parent = collision.transform;
        }

    }
    /// <summary>
    /// Destroys the item when it touches an object on layer 12
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Any trigger on layer 12 removes the item, whatever its tag.
        if (other.gameObject.layer == 12)
        {
            GameManager.Instance.KickItem(this.gameObject);
            Destroy(this.gameObject);
        }
    }
}

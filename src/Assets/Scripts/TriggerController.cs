using UnityEngine;

/// <summary>
/// When a "Ball2" trigger overlaps this one, stops the Rigidbodies on both colliders' parent
/// objects.
/// </summary>
public class TriggerController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ball2"))
        {
            gameObject.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
            gameObject.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.transform.parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}

/*
 * Each frame, holds this object 0.25 units above any Target-tagged object found within 0.4 units
 * directly below it, and enables gravity on its Rigidbody once a Ball-tagged collider hits it.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepPosition : MonoBehaviour
{
    private void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 0.4f))
        {
            if (hit.collider.CompareTag("Target"))
            {
                // Uses the hit object's pivot height, not the ray's hit point.
                gameObject.transform.position = new Vector3(transform.position.x, hit.transform.position.y+0.25f, transform.position.z);
                Debug.DrawRay(transform.position, Vector3.down, Color.red);
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Ball"))
        {
            gameObject.GetComponent<Rigidbody>().useGravity = true;
        }
    }
}

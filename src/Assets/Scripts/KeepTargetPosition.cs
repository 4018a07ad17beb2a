/*
 * Each frame, copies the x position of any Target-tagged object found within 0.5 units directly
 * below onto this object, leaving y and z as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepTargetPosition : MonoBehaviour
{
    private void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down , out hit, 0.5f))
        {
            if (hit.collider.CompareTag("Target"))
            {
                gameObject.transform.position = new Vector3(hit.transform.position.x, transform.position.y, transform.position.z);
                Debug.DrawRay(transform.position, Vector3.down, Color.red);
            }
        }
    }
}

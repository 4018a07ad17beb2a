/*
 * Plays the tin sound when a Target or Object tagged collider hits this wall.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Target") || collision.collider.CompareTag("Object"))
        {
            SoundManager.Instance.OnClickTinSound();
        }
        
    }
}

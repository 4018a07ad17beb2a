/*
 * Hides the assigned Canvas object each time OnClickHand is called.
 */
using UnityEngine;

public class HandManger : MonoBehaviour
{
    public GameObject Canvas;

    public void OnClickHand()
    {
        Canvas.SetActive(false);
    }
}

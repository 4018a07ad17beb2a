/*
 * Flies a star to the on-screen "StarLabel" object over one second, then raises a static event so
 * listeners can add a star, and destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class StarAnimation : MonoBehaviour
{
    public delegate void AddStar();
    /// <summary>
    /// The event is static, so each subscriber hears every star from any instance, and it is null
    /// while nobody is subscribed.
    /// </summary>
    public static event AddStar IncrementStar;
    void Start()
    {
        GameObject obj = GameObject.Find("StarLabel");
        transform.DOMove(obj.transform.position, 1.0f);
        // The delay matches the one-second tween, so the event fires as the star arrives.
        Invoke("StarIncrement", 1f);
    }

    void StarIncrement()
    {
        try {
            if (IncrementStar != null)
            {
                Debug.Log("enter thererererer why i am here");
                IncrementStar();
            }
        }
        catch {
            Debug.Log("sdfsfsd errrrrror aarhi h......");
        }
        Destroy(gameObject, 1f);


    }
}

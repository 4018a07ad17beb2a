/*
 * Two repeating timers, both starting at once, switch Animators on randomly chosen cylinders:
 * every second one is enabled, and every two seconds one is disabled.
 */
using UnityEngine;
public class FlipController : MonoBehaviour
{
    public GameObject[] Cyclinders;
    int random;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("StopFlipCyclinders", 0f, 2f);
        InvokeRepeating("StartFlipCyclinders", 0f, 1f);
        
    }

    void StopFlipCyclinders()
    {
        int num = RandomNumber();
        Cyclinders[num].GetComponent<Animator>().enabled = false;
    }

    void StartFlipCyclinders()
    {
        int num = RandomNumber();
        Cyclinders[num].GetComponent<Animator>().enabled = true;
    }

    int RandomNumber()
    {
        int num = Random.Range(0, Cyclinders.Length);
        // A pick equal to the previous pick from either timer is rerolled. With a single cylinder
        // the reroll is skipped, since it could otherwise never end.
        if (num != random || Cyclinders.Length == 1)
        {
            random = num;
            return num;
        }
        else
        {
            return RandomNumber();
        }
    }
}

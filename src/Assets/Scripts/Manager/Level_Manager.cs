/*
 * Counts down one level's targets and balls as Target- and Ball-tagged colliders enter its
 * trigger, and broadcasts each new count through static events. Once either count reaches zero, it
 * judges the result after a delay by setting GameManager's static result flags, which GameManager
 * polls in Update. On enable it registers itself as GameManager's current level and hides
 * ProtectCanvas if this level already has stars.
 */
using UnityEngine;
using DG.Tweening;

public class Level_Manager : MonoBehaviour
{
    // delegate_action
    public delegate void UpdateTarget(int target);
    public delegate void UpdateBall(int ball);
    /// <summary>
    /// Subscribers get the count after each decrement; it can go below zero when hits keep
    /// arriving, and GameManager's handlers ignore such values.
    /// </summary>
    public static event UpdateTarget updateTarget;
    public static event UpdateBall updateBall;

    private int TargetCount;
    private int BallCount;
    private bool IsBallComplete;
    private bool IsTargetComplete;
    private GameObject ProtectCanvas;

    private void OnEnable()
    {
        GameManager.CurrentLevelObject = gameObject;
        GameManager.CurrentLevel = GetComponent<Level>().level;
        TargetCount = GetComponent<Level>().TargetCount;
        BallCount = GetComponent<Level>().BallCount;
        

        ProtectCanvas = GameObject.Find("ProtectCanvas");
        int levelnumber = GetComponent<Level>().level;
        if(ProtectCanvas!=null && Prefences.GET_LEVEL_STAR(levelnumber) > 0)
        {
            ProtectCanvas.SetActive(false);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("collider name::::::" + other.name);
        if (GameManager.LevelContiue)
        {
            CheckLevelContinue();
            Debug.Log("enter in continue");
        }
        else
        {
            if (other.CompareTag("Target"))
            {
                TargetCount -= 1;

                // initialize feed back while level running
                updateTarget(TargetCount);
                Debug.Log("Target count::::::::::::::::::" + TargetCount);
                if(TargetCount == 0)
                {
                    IsTargetComplete = true;
                }
                // Destroying the Collider component, not the GameObject, stops that target from
                // being counted again.
                Destroy(other);
            }

            if (other.CompareTag("Ball"))
            {
                BallCount -= 1;
                updateBall(BallCount);
                if(BallCount == 0)
                {
                    IsBallComplete = true;
                }
            }
            if (IsTargetComplete || IsBallComplete)
            {
                // Each hit after a count reaches zero schedules another check 2.5 s later, and
                // hits during the wait still change the counts the check reads.
                Invoke("CheckTargetCount", 2.5f);
            }
            
        }
    }

    
   
    /// <summary>
    /// All targets cleared gives rate 3 with balls left and 2 without; otherwise the ball check
    /// decides. Counts are then reset from Level, so with positive Level counts a still-pending
    /// check changes nothing.
    /// </summary>
    private void CheckTargetCount()
    {
        if (TargetCount <= 0)
        {
            Debug.Log("Target Complete::::::::::");
            // complete all levels
            if (BallCount < 1)
            {
                GameManager.CurrentLevelRate = 2;
                GameManager.CurrentLevelComplete = true;
                GameManager.CurrentLevelFail = false;
            }
            else
            {
                GameManager.CurrentLevelRate = 3;
                GameManager.CurrentLevelComplete = true;
                GameManager.CurrentLevelFail = false;
            }

            TargetCount = GetComponent<Level>().TargetCount;          
            BallCount = GetComponent<Level>().BallCount;


        }
        else
        {
            CheckBallCount();           
        }
    }

    /// <summary>
    /// During a continue, any trigger entry ends the level: exactly one target left fails with rate
    /// 1, and any other count completes with rate 2.
    /// </summary>
    private void CheckLevelContinue()
    {
        if (TargetCount == 1)
        {
            // game failed
            GameManager.CurrentLevelComplete = false;
            GameManager.CurrentLevelFail = true;
            GameManager.CurrentLevelRate = 1;
        }
        else
        {
            // complete all levels
            GameManager.CurrentLevelComplete = true;
            GameManager.CurrentLevelFail = false;
            GameManager.CurrentLevelRate = 2;
        }
    }

    /// <summary>
    /// Running out of balls with targets left fails at rate 1; CurrentTargetCount then lets
    /// GameManager offer a continue only when one target remains.
    /// </summary>
    private void CheckBallCount()
    {
        if (BallCount <= 0)
        {
            Debug.Log("Ball Complete::::::::::");
            // game failed
            if(TargetCount < 1)
            {
                GameManager.CurrentLevelRate = 3;
                GameManager.CurrentLevelComplete = true;
                GameManager.CurrentLevelFail = false;
            }
            else
            {
                GameManager.CurrentLevelRate = 1;
                GameManager.CurrentLevelComplete = false;
                GameManager.CurrentLevelFail = true;

            }

           

            BallCount = GetComponent<Level>().BallCount;
            GameManager.CurrentTargetCount = TargetCount;
        }

    }
}

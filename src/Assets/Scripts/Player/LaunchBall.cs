/*
 * While IsLaunchStart is set, each frame raycasts from the main camera through the pointer and
 * stores the aim target: a hit Target or RedCan object, or the parent of a hit Object piece. When
 * IsLaunch is set, the next Update launches once toward that target and clears both flags. Launch
 * sets gravity, takes a ballistic velocity from CalculateLaunchData, scales it by swipeTime and
 * shows a trail child on the ball for fast swipes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class LaunchBall : MonoBehaviour
{
    struct LaunchData
    {
        public readonly Vector3 initialVelocity;
        public readonly float timeToTarget;

        public LaunchData(Vector3 initialVelocity , float timeToTarget)
        {
            this.initialVelocity = initialVelocity;
            this.timeToTarget = timeToTarget;
        }
    }

    public Rigidbody ball;
    public float h = 25;
    /// <summary>
    /// Written into Physics.gravity on each launch, so it sets gravity for every rigidbody in the
    /// scene; CalculateLaunchData needs it negative.
    /// </summary>
    public float gravity = -18;
    public float swipeTime;
    private Transform target; 

    public bool debugPath;

    public bool IsLaunch;
    public bool IsLaunchStart;
    

    void Start()
    {
        ball = GetComponent<Rigidbody>();
    }

   
    void Update()
    {
        if (IsLaunchStart)
        {
            // ray draw in game
            Ray cameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(cameraRay, out hit, 100))
            {

                if (hit.collider.CompareTag("Target") || hit.collider.CompareTag("Object") || hit.collider.CompareTag("RedCan"))
                {
                    if (hit.collider.CompareTag("Object"))
                    {
                        target = hit.collider.gameObject.transform.parent.transform;
                    }
                    else
                    {
                        target = hit.collider.gameObject.transform;
                    }

                    Debug.DrawRay(cameraRay.origin, cameraRay.direction * 20, Color.red);
                }


            }
        }

        if (IsLaunch)
        {
            Debug.Log("dsfdsfdsfdsfds");
            Launch();
            IsLaunchStart = false;
            IsLaunch = false;
        }
    }

    void Launch()
    {
        Physics.gravity = Vector3.up * gravity;
        ball.useGravity = true;
       
        SoundManager.Instance.OnClickBallSound();

        // line cylinder 
        if (target.transform.childCount > 1 && target.transform.GetChild(1).name == "mychild")
        {
            // Fast swipes (under 0.3 s) scale x by 3 and z by 4 and keep y; slower ones double x
            // and z and lower y by 1.5. A computed velocity of (10, 6, 0) becomes (30, 6, 0) or
            // (20, 4.5, 0).
            if (swipeTime < 0.3f)
            {
                Debug.Log("enter here");
                ball.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                ball.velocity = new Vector3(CalculateLaunchData().initialVelocity.x * 3, CalculateLaunchData().initialVelocity.y, CalculateLaunchData().initialVelocity.z * 4);
            }
            else
            {
                ball.velocity = new Vector3(CalculateLaunchData().initialVelocity.x * 2, (CalculateLaunchData().initialVelocity.y-1.5f), CalculateLaunchData().initialVelocity.z * 2);
            }
        }
        else
        {

            if (swipeTime < 0.3f)
            {
                ball.velocity = new Vector3(CalculateLaunchData().initialVelocity.x * 3, CalculateLaunchData().initialVelocity.y, CalculateLaunchData().initialVelocity.z*4);
            }
            else
            {
                ball.velocity = new Vector3(CalculateLaunchData().initialVelocity.x * 2, (CalculateLaunchData().initialVelocity.y - 1.5f) , CalculateLaunchData().initialVelocity.z * 2);
            }
            Invoke("TailShow", 0.01f);
            Debug.Log("velocity of ball:::::" + ball.velocity);
        }





    }

    /// <summary>
    /// Plans an arc that rises target.y + 0.5 above the ball, then falls to the target. Time is
    /// rise time plus fall time, upward speed comes from v² = -2gH, and horizontal speed is
    /// distance over time. Example with gravity -18, ball y 0, target y 0.5 and 5.69 units away: H
    /// = 1, time 0.333 + 0.236 = 0.569 s, vertical speed 6, horizontal speed 10. The square roots
    /// need target.y and ball.y of at least -0.5, or the result is NaN.
    /// </summary>
    LaunchData CalculateLaunchData()
    {
        // if target launch straight
        // trajectory close to ball
        float displacementY = target.position.y - ball.position.y;
        Vector3 displacementXZ = new Vector3(target.position.x - ball.position.x, 0, target.position.z - ball.position.z);
        float time = Mathf.Sqrt(-2 * (target.position.y+0.5f) / gravity) + Mathf.Sqrt(2 * (displacementY - (target.position.y + 0.5f)) / gravity);
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2 * gravity * (target.position.y + 0.5f));
        Vector3 velocityXZ = displacementXZ / time;
        return new LaunchData(velocityXZ + velocityY * -Mathf.Sign(gravity), time);

    }

    /// <summary>
    /// Samples 30 evenly spaced times up to timeToTarget and applies p = p0 + v t + g t²/2 with the
    /// unscaled velocity from CalculateLaunchData. It joins the points with green debug lines.
    /// </summary>
    void DrawPath()
    {
        LaunchData launchData = CalculateLaunchData();
        Vector3 previousDrawPoint = ball.position;

        int resolution = 30;
        for (int i = 1; i <= resolution; i++)
        {
            float simulationTime = i / (float)resolution * launchData.timeToTarget;
            Vector3 displacement = launchData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
            Vector3 drawPoint = ball.position + displacement;
            Debug.DrawLine(previousDrawPoint, drawPoint, Color.green);
            previousDrawPoint = drawPoint;
        }
    }

    /// <summary>
    /// Shows the first child for fast swipes only while the ball is above y -6.5, and hides it for
    /// slower ones.
    /// </summary>
    private void TailShow()
    {
        if (swipeTime < 0.3f)
        {
            if (ball.transform.position.y > -6.5f)
            {
                ball.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            ball.gameObject.transform.GetChild(0).gameObject.SetActive(false) ;
        }
    }

}

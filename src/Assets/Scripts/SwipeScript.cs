/*
 * Controls one ball in a throw game. Touch input marks the touched ball and times the swipe, and
 * physics callbacks react to hits on targets, other balls, walls and blockers. When a touch begins
 * on a "Ball" collider, the touched ball sets LaunchBall.IsLaunchStart, and every other ball with
 * this script freezes in place. When the touch ends over a target-like collider, the swipe time
 * goes to LaunchBall, the touched ball is flagged to launch, and the others disable their collider
 * briefly and are then unfrozen and pushed toward x = 0. Once the ball passes z = -7, all touch
 * handling stops for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwipeScript : MonoBehaviour
{
    private Vector2 startPos;
    private Vector2 endPos;
    private Vector2 direction;
    private float touchTimeStart, touchTimeFinish, timeInterval;
    [SerializeField] private float throwForceInXandY = 1f;
    [SerializeField] private float throwForceInZ = 50f;
    private Rigidbody rb;
    private bool IsBallTouched;
    private bool IsDrag;
    private bool IsBallUsed;
    public GameObject RingSmoke;
    /// <summary>
    /// Length of the red debug ray drawn on touch.
    /// </summary>
    float distance = 20f;


    private void OnEnable()
    {
        SetTexture();
    }

    void Start()
    {

        rb = GetComponent<Rigidbody>();
        // Starts the ball drifting toward x = 0.
        RepeatForce();

    }

    void Update()
    {
        // IsBallUsed latches true once z passes -7, and nothing here resets it.
        if (!IsBallUsed)
        {
            if (Input.touchCount > 0)
            {

                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    // The ray comes from Input.mousePosition, while the start position below comes
                    // from the touch itself.
                    Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.CompareTag("Ball"))
                        {
                            if (gameObject == hit.collider.gameObject)
                            {
                                GetComponent<LaunchBall>().IsLaunchStart = true;
                            }
                            Debug.Log("toouch on ball");
                            rb.velocity = Vector3.zero;
                            // Balls that were not touched freeze position and X/Y rotation until
                            // EnableConstraint runs.
                            if (gameObject != hit.collider.gameObject)
                            {
                                rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                            }
                            IsBallTouched = true;
                        }
                        // Start time and position are recorded whenever the ray hits anything, not
                        // only a ball.
                        touchTimeStart = Time.time;
                        startPos = Input.GetTouch(0).position;
                        Debug.DrawRay(ray.origin, ray.direction *distance, Color.red);
                    }
                }
            }
            if (IsBallTouched && Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {

                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {

                        if (hit.collider.CompareTag("Target") || hit.collider.CompareTag("Object") || hit.collider.CompareTag("RedCan"))
                        {

                            // Balls other than the touched one drop their collider for 0.04 s.
                            // ActiveCollider then restores it and, 0.5 s later, removes the
                            // constraints.
                            if (!GetComponent<LaunchBall>().IsLaunchStart)
                            {
                                gameObject.GetComponent<SphereCollider>().enabled = false;
                                Invoke("ActiveCollider", 0.04f);
                            }

                            
                            touchTimeFinish = Time.time;

                            // For example, a touch beginning at 3.2 s and ending at 3.5 s gives
                            // swipeTime 0.3.
                            timeInterval = touchTimeFinish - touchTimeStart;
                            GetComponent<LaunchBall>().swipeTime = timeInterval;
                            if (GetComponent<LaunchBall>().IsLaunchStart)
                            {
                                GetComponent<LaunchBall>().IsLaunch = true;
                            }
                        }
                        else
                    {
                        Debug.Log("this is happened");
                    }
                    }
                    // Cleared even if the release ray hits nothing, so each throw needs a fresh
                    // touch on a ball.
                    IsBallTouched = false;

                }
            }
        }
        // Past z = -7 the ball counts as thrown, and any touch still in progress is dropped.
        if (gameObject.transform.position.z > -7f)
        {
            IsBallUsed = true;
            IsBallTouched = false;
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.CompareTag("Target") || collision.collider.CompareTag("Object"))
        {
            // On hitting a target or object, hides the first child and spawns RingSmoke 0.1 units
            // ahead in z.
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            GameObject obj = Instantiate(RingSmoke);
            obj.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z + 0.1f);
            SoundManager.Instance.OnClickTinSound();
            // Only Target bodies that have a Rigidbody start to fall.
            if(collision.collider.CompareTag("Target") && collision.gameObject.GetComponent<Rigidbody>()!=null)
            {
                collision.gameObject.GetComponent<Rigidbody>().useGravity = true;
            }
            // After 0.5 s the ball moves forward along z at 1 unit per second.
            Invoke(nameof(ForceInDirection), 0.5f);
        }
        if (collision.collider.CompareTag("Ball"))
        {
            // When two balls touch, both stop dead.
            rb.velocity = Vector3.zero;
            collision.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        if (collision.collider.CompareTag("Wall"))
        {
            SoundManager.Instance.BallWallSound();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Blocker"))
        {
            // A blocker trigger pushes the ball back toward the centre.
            RepeatForce();
        }
    }

    private void ActiveCollider()
    {
        gameObject.GetComponent<SphereCollider>().enabled = true;
        Invoke("EnableConstraint", 0.5f);
    }
    /// <summary>
    /// Velocity points toward x = 0 and scales with the frame's deltaTime. At 0.02 s that gives 0.3
    /// units per second. At exactly x = 0 the velocity is left unchanged.
    /// </summary>
    private void RepeatForce()
    {
        if (gameObject.transform.position.x < 0f)
        {
            rb.velocity = Vector3.right * Time.deltaTime * 15f;
        }
        else if ((gameObject.transform.position.x > 0f))
        {
            rb.velocity = Vector3.left * Time.deltaTime * 15f;
        }

    }
    private void EnableConstraint()
    {
        rb.constraints = RigidbodyConstraints.None;
        RepeatForce();
    }
    void SpeedZero()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }
    
    private void SetTexture()
    {
        MeshRenderer meshRenderer = this.GetComponent<MeshRenderer>();
        // The PLAY_BALL pref defaults to "1". Value "2" uses material 2. Any other value uses
        // material 1 with a texture loaded from Resources under that value's name, and "10" also
        // sets the mass to 10.
        if (PlayerPrefs.GetString("PLAY_BALL", "1") == "2")
        {
            meshRenderer.enabled = true;
            meshRenderer.sharedMaterial = Resources.Load<Material>("Ball_Material_2");
        }
        else
        {
            meshRenderer.enabled = true;
            meshRenderer.sharedMaterial = Resources.Load<Material>("Ball_Material_1");
            meshRenderer.material.mainTexture = Resources.Load<Texture>(PlayerPrefs.GetString("PLAY_BALL", "1"));
            if (PlayerPrefs.GetString("PLAY_BALL", "1") == "10") {
                this.gameObject.GetComponent<Rigidbody>().mass = 10f;
            }
        }
    }

    private void ForceInDirection()
    {
        rb.velocity = Vector3.forward;
    }
}

/*
 * Moves the player's rigidbody in response to input calls and reports its speed and position
 * through a static instance. The body is put to sleep at start and woken from outside. Each frame
 * a check runs in three phases: it waits for forward speed to pass a minimum, then allows a grace
 * period of about one second, then ends the game whenever forward speed falls under that minimum.
 * Restart returns to the first phase.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private GameObject myPlayer;
    [SerializeField] private float myForwardAcceleration;
    [SerializeField] private float myLateralAcceleration;
    [SerializeField] private float mySpeedLimit;
    private Rigidbody myRig;

    bool m_isStarted;
    float m_delay;

    private static PlayerMovement m_instance;

    void Awake(){
        // Set in Awake so the instance exists before other components' Start methods, such as
        // track placement, read the player position.
        m_instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        myRig = myPlayer.GetComponent<Rigidbody>();
        // Keeps the body at rest until WakeUpRig is called when play begins.
        myRig.Sleep();
    }

    // Update is called once per frame
    void Update()
    {
        CheckPlayerMinVelocity();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Obstacle") {
            GameManager.Instance.GameOver();
        }
    }

    /*Check for speed limit (just settedable now)*/
    void CheckForSpeedLimit() {
        // Only forward (z) speed is capped at mySpeedLimit, and the sideways component is kept.
        if (myRig.velocity.z > mySpeedLimit) {
            myRig.velocity = new Vector3(myRig.velocity.x, 0.0f, mySpeedLimit);
        }
    }

    public void Restart(){
        m_isStarted = false;
        m_delay = 0;
        myRig.velocity = Vector3.zero;
        myRig.WakeUp();
        myPlayer.transform.position = new Vector3(0.0f, 0.05f, 0.0f);
    }

    public void MoveForward(){
        // Not scaled by frame time because it runs once per key press; with Acceleration mode the
        // player's mass does not matter.
        myRig.AddRelativeForce(Vector3.forward * myForwardAcceleration, ForceMode.Acceleration);
        CheckForSpeedLimit();
    }
    public void MoveRight(){
        // Scaled by frame time because steering is read with GetKey, so this runs every frame the
        // key is held.
        myRig.AddRelativeForce(Vector3.right * myLateralAcceleration * Time.deltaTime, ForceMode.Acceleration);
    }
    public void MoveLeft(){
        myRig.AddRelativeForce(Vector3.left * myLateralAcceleration * Time.deltaTime, ForceMode.Acceleration);
    }


    /*getters*/
    public static PlayerMovement Instance{get{return m_instance;}}

    /*then player move forward first time*/
    public void CheckPlayerMinVelocity() {
        if (!m_isStarted)
        {
            if (myRig.velocity.z > GameManager.Instance.MinSpeed)
            {
                m_isStarted = true;
                GameManager.Instance.DistEqualZero();
                GameManager.Instance.ReInitializeStartZ();
            }
        }
        else if (m_delay >= 1.0f)
        {
            if (myPlayer.GetComponent<Rigidbody>().velocity.z < GameManager.Instance.MinSpeed)
            {
                GameManager.Instance.GameOver();
            }
        }
        else
        {
            // During the grace period the distance is zeroed every frame; at 60 frames per second
            // this lasts about 60 frames before the minimum speed is enforced.
            m_delay += Time.deltaTime;
            GameManager.Instance.DistEqualZero();
        }
    }
    /*getters*/
    public float PlayerSpeedZ{get{return myRig.velocity.z;}}
    public Vector3 PlayerPos(){return myPlayer.transform.position;}
    public float SpeedLimit{get{return mySpeedLimit;}}

    public void RigSleep(){myRig.Sleep();}
    public void WakeUpRig(){myRig.WakeUp();}

    public bool IsStarted{get{return m_isStarted;}}
}

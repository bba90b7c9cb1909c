/*
 * Handles keyboard control of the player and the dust and sound while moving. W, A, S and D move
 * and turn the NavMeshAgent, or with Left Shift held they turn the current piece instead. Q and E
 * always turn the drop heading.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : MonoBehaviour
{
    public DropController dropController;
    public float forwardSpeed = 0.5f;
    public float backwardSpeed = 0.5f;
    public float rotationSpeed = 2;

    public ParticleSystem dustcloud;
    public AudioSource AudioSource;

    NavMeshAgent navMeshAgent;

    public float notTouchedMovementTimer;
    // Start is called before the first frame update
    void Start()
    {
        AudioSource = GetComponent<AudioSource>();
        navMeshAgent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {


        // Only pressing W resets this timer, so dust and engine sound follow forward movement
        // alone.
        notTouchedMovementTimer += Time.deltaTime;

        //Play dust visuals 
        if (notTouchedMovementTimer > 0.3f)
        {
            dustcloud.Stop();

            // Fades at 2.3 per second, so the 0.4 starting volume goes silent in about 0.17
            // seconds before the source stops.
            AudioSource.volume -= 2.3f * Time.deltaTime;
            if (AudioSource.volume <= 0.0f)
                {
                AudioSource.Stop();
                }
        }
        else
        {
            // Starts sound and dust only when dust isn't already emitting, so holding W doesn't
            // restart them every frame.
            if (dustcloud.isEmitting == false)
            {
                AudioSource.Play();
                AudioSource.volume = 0.4f;
                dustcloud.Play();
            }
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            MoveShipRotation();
        }
        else
        {
            MovePlayer();
        }


        if (Input.GetMouseButtonDown(1))
        {
        }


        MoveProjection();
    }

    void MoveProjection()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            dropController.RotateProjectionY(-rotationSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.E))
        {
            dropController.RotateProjectionY(rotationSpeed * Time.deltaTime);
        }

    }

    private void MovePlayer()
    {
        Vector3 direction = Vector3.zero;
        //Forward
        if (Input.GetKey(KeyCode.W))
        {

            direction = transform.forward * Time.deltaTime * forwardSpeed;
            notTouchedMovementTimer = 0;
        }

        if (Input.GetKey(KeyCode.S))
        {

            // Checked after W, so holding both keys moves backward.
            direction = transform.forward * Time.deltaTime * -backwardSpeed;
        }

        if (Input.GetKey(KeyCode.A))
        {
            transform.Rotate(transform.up * -rotationSpeed * Time.deltaTime);

        }

        if (Input.GetKey(KeyCode.D))
        {
            transform.Rotate(transform.up * rotationSpeed * Time.deltaTime);
        }

        navMeshAgent.Move(direction);
        // Sets the agent's destination to where it now stands, so only the manual Move above moves
        // it.
        navMeshAgent.SetDestination(transform.position);

    }

    void MoveShipRotation()
    {
        // GetKeyDown gives one quarter turn per key press; W and A turn one way, S and D the
        // other.
        if (Input.GetKeyDown(KeyCode.W))
        {
            dropController.RotateProjectorX(true);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            dropController.RotateProjectorX(false);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            dropController.RotateProjectorX(true);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            dropController.RotateProjectorX(false);
        }

    }


}

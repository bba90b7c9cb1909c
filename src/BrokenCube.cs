/*
 * Drives a falling ship piece from a random launch until it settles in place. Start gives the body
 * a random impulse, and Update waits two seconds before checking whether it has stopped. Once it
 * has been slower than minSpeed for over a second, SetShip freezes it. Until then, each collision
 * picks an effect by the other object's tag: a dust or metal burst with crash sound for ground or
 * other pieces, killing a dog, or ending the game on hitting the player.
 */
using UnityEngine;

public class BrokenCube : MonoBehaviour
{
    public Rigidbody rb;
    private float timer;
    private float stillTimer;
    public bool hasSet;

    protected SoundManager soundManager;
    protected ScoreManager scoreManager;

    public GameObject dustParticle;
    public GameObject metalParticle;

    public float minSpeed = 0.25f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        soundManager = FindObjectOfType<SoundManager>();
        scoreManager = FindObjectOfType<ScoreManager>();

        // Random direction with a strength of 3 to 5.5 impulse units.
        rb.AddForce(Random.onUnitSphere * Random.Range(3.0f, 5.5f), ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        // The first two seconds are a grace period, so the launch speed or a brief pause while
        // falling can't count as settling.
        if (timer < 2)
        {
            timer += Time.deltaTime;
        }
        else
        {
            float speed = rb.velocity.magnitude;
            if (speed < minSpeed)
            {
                stillTimer += Time.deltaTime;
            }
            else
            {
                // Any frame at or above minSpeed restarts the count, so only more than one second
                // of continuous stillness settles the piece.
                stillTimer = 0;
            }
        }

        if (stillTimer > 1.0f)
        {
            SetShip();
        }

    }

    private void SetShip()
    {
        // Making the body kinematic fixes it where it lies, and disabling the component stops
        // Update.
        GetComponent<Rigidbody>().isKinematic = true;
        this.enabled = false;
        hasSet = true;
    }

    void OnCollisionEnter(Collision other)
    {
        // Unity still delivers collision messages to a disabled component, so hasSet is what stops
        // a settled piece from making effects or harming anything.
        if (!hasSet)
        {
            foreach (ContactPoint contact in other.contacts)
            {
                GameObject newParticleSystem;
                if (other.transform.tag == "Ground")
                {
                    soundManager.PlayCrashingSound();
                    newParticleSystem = CFX_SpawnSystem.GetNextObject(dustParticle, true);
                }
                else if (other.transform.tag == "ShipPiece")
                {
                    soundManager.PlayCrashingSound();
                    newParticleSystem = CFX_SpawnSystem.GetNextObject(metalParticle, true);
                }
                else if(other.transform.tag == "Dog")
                {
                    other.transform.GetComponent<Dog>().KillDog();
                    // These returns leave the whole method, so no further contacts from this
                    // collision are handled.
                    return;
                }
                else if(other.transform.tag == "Player")
                {
                    other.gameObject.SetActive(false);
                    scoreManager.GameOver("Watch out for heavy things falling from the sky");
                    return;
                }
                else
                {
                    return;
                }

                newParticleSystem.transform.rotation = Quaternion.Euler(90,0,0);
                newParticleSystem.transform.position = contact.point;

                //Change the particle value
                var system = newParticleSystem.GetComponent<ParticleSystem>().main;
                // The burst speed follows impact speed but is capped; a relative speed of 3.2
                // gives 1.0, and 0.05 gives 0.1.
                system.startSpeed = Mathf.Clamp(other.relativeVelocity.magnitude, 0.1f, 1.0f);
            }
        }



    }
}

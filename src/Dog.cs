/*
 * Moves a dog around the level on a NavMesh, picking a new random spot every 3 to 10 seconds. When
 * KillDog is called, it tells the score manager, plays a death sound and destroys the dog.
 */
using UnityEngine;
using UnityEngine.AI;

public class Dog : MonoBehaviour
{
    NavMeshAgent navMeshAgent;

    public float timer;
    public float timerChange;
    public AudioClip dogDieSound;
    public bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        Retarget();


    }

    public void KillDog()
    {
        // The isDead flag makes scoring and sound happen only once, even if several pieces hit the
        // dog in the same frame before Destroy takes effect.
        if (!isDead)
        {
            FindObjectOfType<ScoreManager>().RemoveDog();
            FindObjectOfType<SoundManager>().PlaySoundWithRandomVariation(dogDieSound, 0.8f, 1.0f);
            Destroy(this.gameObject);
            isDead = true;
        }

    }

    void Retarget()
    {
        timerChange = Random.Range(3.0f, 10.0f);
        timer = 0;
        // Picks a destination in the 50 by 50 square around the origin, at ground height.
        navMeshAgent.SetDestination(new Vector3(Random.Range(-25.0f, 25.0f), 0.0f, Random.Range(-25.0f, 25.0f)));
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timerChange)
        {
            Retarget();
        }
    }
}

/*
 * Plays the attached particle system whenever the object is enabled and deactivates the object
 * after timeToDeactivate seconds, resetting the timer on each enable so every reuse gets the full
 * lifetime.
 */
using UnityEngine;

public class DeactivateAfterTime : MonoBehaviour
{

    float timer;
    public float timeToDeactivate = 5;

    private void OnEnable()
    {
        timer = 0;
        GetComponent<ParticleSystem>().Play();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > timeToDeactivate)
        {
            gameObject.SetActive(false);
        }
    }
}

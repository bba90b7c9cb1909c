using UnityEngine;

// The body of a module. Its first collision after the drop is its landing: the ground or another
// module sets off ShipEffect, anything else breaks it into debris.
public class ShipItself : MonoBehaviour
{
    protected SoundManager soundManager;
    protected ScoreManager scoreManager;

    public bool isTouchingGround;
    private bool isPowered;
    private bool hasLanded;

    void Start()
    {
        soundManager = FindObjectOfType<SoundManager>();
        scoreManager = FindObjectOfType<ScoreManager>();
    }

    public void RecievePower()
    {
        if (!isPowered)
        {
            isPowered = true;
            scoreManager.AddScore(1);
        }
    }

    protected virtual void PowerShip()
    {
        RecievePower();
    }

    public virtual void ShipEffect()
    {
        if (!isPowered)
        {
            PowerShip();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // A kinematic body still waits at its spawnpoint, so only hits after DropShip count.
        if (hasLanded || GetComponent<Rigidbody>().isKinematic)
        {
            return;
        }
        hasLanded = true;

        if (other.transform.tag == "Ground")
        {
            isTouchingGround = true;
            ShipEffect();
        }
        else if (other.transform.tag == "ShipPiece")
        {
            ShipEffect();
        }
        else
        {
            scoreManager.DamageShip();
            Instantiate(scoreManager.explodePrefabList[Random.Range(0, scoreManager.explodePrefabList.Count)], transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}

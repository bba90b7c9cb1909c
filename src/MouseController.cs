/*
 * Aims the drop using the mouse. Each frame it casts a ray from the cursor and, for every ground
 * hit, clamps the point to within maxDistanceFromPlayer of this object. It moves the piece's
 * projection and the circle marker there, and a left click asks DropController to drop at that
 * point.
 */
using UnityEngine;

public class MouseController : MonoBehaviour
{
    public Transform player;
    public DropController dropController;
    public GameObject circleProjector;
    public float maxDistanceFromPlayer = 4;

    public Vector3 dropRotation = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        MouseMovement();

    }

    void MouseMovement()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Every hit along the ray is checked, so the ground is found even when other colliders are
        // in front of it.
        foreach (RaycastHit hit in Physics.RaycastAll(ray))
        {
            if (hit.transform.tag == "Ground")
            {
                Vector3 dropPosition;

                if (Vector3.Distance(transform.position, hit.point) < maxDistanceFromPlayer)
                {
                    dropPosition = hit.point;
                }
                else
                {
                    Vector3 direction = hit.point - transform.position;
                    // Pulls far points in toward this object; a hit 10 units away with a limit of
                    // 4 lands 4 units along the same direction.
                    dropPosition = transform.position + direction.normalized * maxDistanceFromPlayer;
                }

                // The projection sits 30 units above the target, at the height pieces spawn.
                dropController.MoveProjection(dropPosition + Vector3.up * 30);
                circleProjector.transform.position = dropPosition;

                if (Input.GetMouseButtonDown(0))
                {
                    dropController.DropShip(dropPosition, dropRotation);
                }
            }
            else
            {
            }

        }
    }
}

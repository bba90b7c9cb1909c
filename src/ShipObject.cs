using UnityEngine;

// Root of a module: its body waits at a preview spawnpoint until DropShip lets it fall, and
// projectTransform carries the Projectors that show its footprint on the ground.
public class ShipObject : MonoBehaviour
{
    public string shipName;
    public Transform body;
    public Transform projectTransform;
    public float spawnHeight = 30;

    private Vector3 projectionRotation;

    public void Init(Transform spawnpoint)
    {
        // The body keeps its local place and quarter turns, now relative to the spawnpoint.
        body.SetParent(spawnpoint, false);
    }

    public void HardRotateShipX(bool isforward)
    {
        body.Rotate(new Vector3(isforward ? 90 : -90, 0, 0));
    }

    public void RotateProjection(Vector3 rotation)
    {
        projectionRotation = rotation;
        projectTransform.rotation = Quaternion.Euler(rotation);
    }

    public void MoveProjection(Vector3 position)
    {
        projectTransform.position = position;
    }

    public Vector3 ProjectionPosition()
    {
        return projectTransform.position;
    }

    public Vector3 ProjectionRotaion()
    {
        return projectionRotation;
    }

    public void DropShip(Vector3 position, Vector3 rotation)
    {
        // Only x and z are taken, so a ground point and the projection above it drop at the same place.
        body.SetParent(null, false);
        body.position = new Vector3(position.x, spawnHeight, position.z);
        body.rotation = Quaternion.Euler(rotation) * body.localRotation;
        body.GetComponent<Rigidbody>().isKinematic = false;
    }
}

using UnityEngine;

public class ShipPreviewSpawnpoint : MonoBehaviour
{
    private Vector3 rotateAxis;

    public float previewRotateSpeed = 15;

    // Start is called before the first frame update
    void Start()
    {
        // The axis is captured once, so the spinning doesn't tilt it. The default speed is 15
        // degrees per second.
        rotateAxis = transform.up;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotateAxis, previewRotateSpeed * Time.deltaTime);
    }
}

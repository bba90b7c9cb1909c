using UnityEngine;

public class TimerCircle : MonoBehaviour
{
    private Vector3 fullScale;

    void Start()
    {
        fullScale = transform.localScale;
    }

    // The ring shrinks from its full size at 0 to nothing at 1, the fraction of the countdown gone.
    public void UpdateProjector(float fraction)
    {
        transform.localScale = fullScale * (1 - fraction);
    }
}

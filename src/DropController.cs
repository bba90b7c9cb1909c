/*
 * Runs the queue of ship pieces the player drops, and the timing between drops. The shipList holds
 * four pieces: index 0 is the current piece, whose projection the player aims, and indexes 1 to 3
 * sit on the preview slots. Each drop launches the current piece, promotes the next one, and adds
 * a new random piece to keep four. The drop then stays blocked for TimeBetweenDrops seconds. Once
 * drops are allowed again, a countdown of timeBetweenDrops seconds starts, and the piece is
 * dropped automatically at its projection when it runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropController : MonoBehaviour
{
    public List<GameObject> shipList = new List<GameObject>();
    public List<GameObject> shipListPrefabs = new List<GameObject>();

    public Vector3 projectionRotation = Vector3.zero;

    public ShipObject currentShip;

    public Material setMaterial;

    public List<Transform> shipPreviewList = new List<Transform>();

    public float timeBetweenDrops = 10;

    private bool canDrop = true;

    public Image countdownImage;
    public TimerCircle timerCircleProjector;

    /// <summary>
    /// Cooldown after a drop, which is separate from the timeBetweenDrops countdown above.
    /// </summary>
    public float TimeBetweenDrops = 3;
    private float droptimer;
    private AudioSource audioSource;

    public Material groundProjectorMat1;
    public Material groundProjectorMat2;

    public Text moduleName;

    /// <summary>
    /// Called by name through Invoke in DropShip, so renaming it would silently stop drops from
    /// coming back.
    /// </summary>
    void ActivateDrop()
    {
        timerCircleProjector.gameObject.SetActive( true);
        canDrop = true;
        groundProjectorMat1.color = Color.white;
        groundProjectorMat2.color = Color.white;
    }

    void Start()
    {
        {
            audioSource = GetComponent<AudioSource>();
            // The first piece is always prefab index 3; the other three are picked at random. All
            // are spawned 30 units up, out of view.
            GameObject newShip = Instantiate(shipListPrefabs[3], Vector3.up * 30, Quaternion.identity);

            shipList.Add(newShip);
            for (int i = 0; i < 3; i++)
            {
                newShip = Instantiate(shipListPrefabs[Random.Range(0, shipListPrefabs.Count)], Vector3.up * 30, Quaternion.identity);
                shipList.Add(newShip);
            }

            UpdatePreviews();
            currentShip = shipList[0].GetComponent<ShipObject>();

            projectionRotation = new Vector3(0, Random.Range(0, 360), 0);
            // A rotation of zero just applies the freshly rolled heading to the current piece's
            // projection.
            RotateProjectionY(0);
            groundProjectorMat1.color = Color.white;
            groundProjectorMat2.color = Color.white;
        }
    }

    void AddNewShip()
    {
        GameObject newShip = Instantiate(shipListPrefabs[Random.Range(0, shipListPrefabs.Count)], Vector3.up * 30, Quaternion.identity);
        shipList.Add(newShip);

        UpdatePreviews();
    }

    /// <summary>
    /// Needs at least four entries in both shipList and shipPreviewList. Only the preview pieces
    /// get random quarter turns; the current piece keeps its orientation.
    /// </summary>
    void UpdatePreviews()
    {
        moduleName.text = shipList[0].GetComponent<ShipObject>().shipName;

        shipList[0].transform.position = shipPreviewList[0].transform.position;
        shipList[0].GetComponent<ShipObject>().Init(shipPreviewList[0].transform);

        shipList[1].transform.position = shipPreviewList[1].transform.position;
        shipList[1].GetComponent<ShipObject>().Init(shipPreviewList[1].transform);

        SetUpShipRotation(shipList[1].GetComponent<ShipObject>());
        shipList[2].transform.position = shipPreviewList[2].transform.position;
        shipList[2].GetComponent<ShipObject>().Init(shipPreviewList[2].transform);

        SetUpShipRotation(shipList[2].GetComponent<ShipObject>());
        shipList[3].transform.position = shipPreviewList[3].transform.position;

        shipList[3].GetComponent<ShipObject>().Init(shipPreviewList[3].transform);
        SetUpShipRotation(shipList[3].GetComponent<ShipObject>());

    }

    void SetUpShipRotation(ShipObject ship)
    {
        for (int i = 0; i < Random.Range(0, 4); i++)
        {
            ship.HardRotateShipX(true);
        }
    }

    void Update()
    {
        if (canDrop)
        {
           
            droptimer += Time.deltaTime;
            // For example, 2.5 seconds into a 10 second countdown gives a fill of 0.75 on the
            // countdown image.
            countdownImage.fillAmount = 1-(droptimer / timeBetweenDrops);
            timerCircleProjector.UpdateProjector(droptimer / timeBetweenDrops);
            if (droptimer >= timeBetweenDrops)
            {
                DropShip(currentShip.ProjectionPosition(), currentShip.ProjectionRotaion());
            }
        }
        else
        {
          
        }
    }

    public void RotateProjectorX(bool isforward)
    { 
            currentShip.HardRotateShipX(isforward);
    }

    public void RotateProjectorZ(bool isforward)
    {
    }

    public void RotateProjectionY(float rotation)
    {
        // Adds up over calls, so holding a key turns the heading a little each frame.
        projectionRotation = projectionRotation + (Vector3.up * rotation);
        currentShip.RotateProjection(projectionRotation);
    }

    public void MoveProjection(Vector3 position)
    {
        currentShip.MoveProjection(position);
    }

    public void DropShip(Vector3 position, Vector3 rotation)
    {
        // Blocks drops from clicks or the timer during the cooldown.
        if (!canDrop)
        {
            return;
        }

        audioSource.Play();
        audioSource.pitch = Random.Range(0.9f, 1.1f);
        audioSource.volume = Random.Range(0.9f, 1.1f);

        droptimer = 0;
        // Swaps the projector material on the dropped piece's markers to setMaterial, so its
        // landing spot looks committed.
        foreach (Transform child in currentShip.projectTransform)
        {
            if (child.GetComponent<Projector>())
            {
                child.GetComponent<Projector>().material = setMaterial;

            }
        }

        currentShip.DropShip(position, projectionRotation);

        // Reads the next piece before RemoveAt(0) moves the list down, then adds a new piece so
        // the list holds four again.
        currentShip = shipList[1].GetComponent<ShipObject>();
        shipList.RemoveAt(0);
        AddNewShip();

        projectionRotation = new Vector3(0, Random.Range(0, 360), 0);
        RotateProjectionY(0);

        canDrop = false;
        // Drops stay blocked until ActivateDrop runs; the ground projectors show red until then.
        Invoke("ActivateDrop", TimeBetweenDrops);

        timerCircleProjector.gameObject.SetActive(false);
        groundProjectorMat1.color = Color.red;
        groundProjectorMat2.color = Color.red;
    }
}

/*
 * Builds a random level at start. It places three or four large objects in each of the four
 * quadrants of a 50 by 50 area centred on the origin. It then scatters twenty to twenty-four decor
 * pieces across the whole area. Each object gets a random heading and a small random scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBuilder : MonoBehaviour
{
    public List<GameObject> levelObjectList = new List<GameObject>();
    public List<GameObject> levelObjectDecorList = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // The bound is drawn again on every check, but since it is only ever 3 or 4, each quadrant
        // gets 3 or 4 objects.
        for (int i = 0; i < Random.Range(3, 5); i++)
        {
            // Integer Random.Range leaves out its upper bound, so coordinates are whole numbers
            // from 0 to 24 here.
            Vector3 position = new Vector3(Random.Range(0, 25), 0, Random.Range(0, 25));
            GameObject newObject = Instantiate(levelObjectList[Random.Range(0, levelObjectList.Count)], position, Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0));
            newObject.transform.localScale = Vector3.one * Random.Range(0.8f, 1.2f);
        }

        for (int i = 0; i < Random.Range(3, 5); i++)
        {
            Vector3 position = new Vector3(Random.Range(0, 25), 0, Random.Range(-25, 0));
            GameObject newObject = Instantiate(levelObjectList[Random.Range(0, levelObjectList.Count)], position, Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0));
            newObject.transform.localScale = Vector3.one * Random.Range(0.8f, 1.2f);
        }

        for (int i = 0; i < Random.Range(3, 5); i++)
        {
            Vector3 position = new Vector3(Random.Range(-25, 0), 0, Random.Range(0, 25));
            GameObject newObject = Instantiate(levelObjectList[Random.Range(0, levelObjectList.Count)], position, Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0));
            newObject.transform.localScale = Vector3.one * Random.Range(0.8f, 1.2f);
        }

        for (int i = 0; i < Random.Range(3, 5); i++)
        {
            Vector3 position = new Vector3( Random.Range(-25,0), 0, Random.Range(-25, 0));

            GameObject newObject = Instantiate(levelObjectList[Random.Range(0, levelObjectList.Count)], position, Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0));
            newObject.transform.localScale = Vector3.one * Random.Range(0.8f, 1.2f);
        }

        // This loop runs at least 20 times and at most 24 times.
        for (int i = 0; i < Random.Range(20, 25); i++)
        {
            Vector3 position = new Vector3(Random.Range(-25, 25), 0, Random.Range(-25, 25));
            GameObject newObject = Instantiate(levelObjectDecorList[Random.Range(0, levelObjectDecorList.Count)], position, Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0));
            newObject.transform.localScale = Vector3.one * Random.Range(0.6f, 0.8f);
            // Replaces the heading chosen at spawn with a fresh random one.
            newObject.transform.localRotation = Quaternion.Euler(Vector3.up * Random.Range(0.0f, 360.0f));
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}

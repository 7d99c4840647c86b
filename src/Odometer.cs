using UnityEngine;

public class Odometer: MonoBehaviour
{
    public float totalDistance;

    private Vector3 lastPosition;

    // Use this for initialization
    void Start ()
    {
        lastPosition = transform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        float distance = Vector3.Distance(lastPosition, transform.position); //get the units travelled since last update
        totalDistance += distance; //add the last meters to our total
        lastPosition = transform.position;
    }
}

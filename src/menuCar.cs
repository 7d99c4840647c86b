using UnityEngine;
using UnityEngine.UI;

public class menuCar : MonoBehaviour {

    public string carName;
    public string model;

    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
        transform.Rotate(0, (-20 * Time.deltaTime), 0);
	}
}

using UnityEngine;

public class screenshot : MonoBehaviour {

	int x;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown ("n")) {
			screenShot ();
		}
	}

	void screenShot () {
		Application.CaptureScreenshot ("ss/Screenshot"+ x.ToString () + ".png", 2);
		x++;
	}

}

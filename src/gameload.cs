using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameload : MonoBehaviour {

    // Use this for initialization
    void Start ()
	{
        SceneManager.LoadScene("mainMenu");
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}

}

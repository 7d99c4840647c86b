using UnityEngine;
using UnityEngine.SceneManagement;

public class levelload : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
        // instantly load
        SceneManager.LoadScene(PlayerData.persistentData.nextScene);
    }
}

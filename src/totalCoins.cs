using UnityEngine;
using UnityEngine.UI;

public class totalCoins : MonoBehaviour {

	public Text CoinLabel;
	
	// Update is called once per frame
	void Update () {
	
		CoinLabel.text = "coins: " + PlayerData.persistentData.coins;	
	}
}

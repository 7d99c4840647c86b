/*
 * Serializable track record; the constructor takes the track name before the scene name.
 */
using UnityEngine;

[System.Serializable]
public class raceTrack {
	public string sceneName;
	public string trackName;
	public int laps;
	
	public raceTrack(string tn, string sn, int lps){
		sceneName = sn;
		trackName = tn;
		laps = lps;
	}


}

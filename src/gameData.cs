/*
 * Builds the fixed career data when the object starts. Ten teams fill teamsL1, one league gets
 * five tracks, and allTracks holds the scene names used by the single-race picker. mainMenu reads
 * all three through its dataScr field.
 */
using UnityEngine;

public class gameData : MonoBehaviour {

	public careerTeam[] teamsL1;
    public string[] allTracks;
    public careerLeague league1;

    // Use this for initialization
    void Start ()
	{
        genData();
    }
	
	private void genData()
	{
        teamsL1 = new careerTeam[10];
        // The arguments follow the order that mainMenu.signTeam uses when it copies a team: name,
        // car, model, raceBudget, driverRtg, aiDriver. driverRtg is the player Rating needed
        // before the team makes an offer. raceBudget is both the sponsor money in a career and the
        // coin price to unlock the car for single races.
        teamsL1[0] = new careerTeam("Big Blue", "Type1_11", "Pete", 400, 0, "Alex");
        teamsL1[1] = new careerTeam("Smoking Diesel", "Type1_12", "Pete", 450, 5, "Johnny");
        teamsL1[2] = new careerTeam("briralin", "Type1_7", "Buck", 450, 40, "Marcus");
        teamsL1[3] = new careerTeam("Power", "Type1_3", "ZAK", 450, 100, "Scott");
        teamsL1[4] = new careerTeam("Fireball", "Type1_1", "ZAK", 500, 160, "Robert");
        teamsL1[5] = new careerTeam("Boltracer", "Type1_5", "Buck", 500, 220, "Michael");
        teamsL1[6] = new careerTeam("Lemonade", "Type1_10", "Pete", 500, 280, "Frankie");
        teamsL1[7] = new careerTeam("Monster Oil", "Type1_9", "Pete", 550, 340, "Matthew");
        teamsL1[8] = new careerTeam("Mellow Nite", "Type1_6", "Buck", 550, 400, "Tyrone");
        teamsL1[9] = new careerTeam("Heroline", "Type1_2", "ZAK", 550, 480, "George");
        league1 = new careerLeague("Trucks", 200);
        // Each track gives a display name, which loadTeam shows, and a scene name, which loadRace
        // loads; tracks run in the order they are added.
        league1.tracks.Add(new raceTrack("Southern Dirt", "test1", 20));
        league1.tracks.Add(new raceTrack("Hot Mesa", "test3", 20));
        league1.tracks.Add(new raceTrack("Hazy Mountains", "test2", 20));
        league1.tracks.Add(new raceTrack("Snowy Hills", "test4", 20));
        league1.tracks.Add(new raceTrack("Jungle", "test5", 20));
        // This list keeps scene-name order, which differs from the league's track order, and
        // getSRTrack indexes it directly.
        allTracks = new string[5];
        allTracks[0] = "test1";
        allTracks[1] = "test2";
        allTracks[2] = "test3";
        allTracks[3] = "test4";
        allTracks[4] = "test5";
    }
}

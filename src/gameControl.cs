/*
 * Sets up a race scene and reports its results. Start clears this scene's stored best times,
 * derives difficulty and lap count from single-race or career settings in PlayerData, and starts a
 * timer that rerolls three skewed random boost values. Once RaceManager reports the race complete,
 * Update fills the standings text and swaps the player's PlayerControl for an OpponentControl
 * once. addResults pays coins; for career races it also awards points, advances the stage and
 * wears down tuning. It then saves and loads the next scene. Awake sets Instance so that other
 * scripts, such as dust, can read DustMaterial in their Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class gameControl : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the instance that woke last; dust reads DustMaterial through it.
    /// </summary>
    public static gameControl Instance;

    /// <summary>
    /// A single static generator serves every call to GetRandomNumber.
    /// </summary>
    private static readonly System.Random rnd = new System.Random();

    public Transform playerPos;
    public int playerRank;
    /// <summary>
    /// Both arrays are indexed by standing position and need at least
    /// RankManager.instance.totalRacers entries each.
    /// </summary>
    public Text[] stdNames;
    public Text[] stdResult;
    public GameObject txtQualifying;
    public GameObject txtRank;

    void Awake () {
    
        Instance = this;

    }

    // Use this for initialization
    void Start () {

        // Clearing both keys means a later BestTimeFloat read holds only laps driven in this
        // session; an unset key makes PlayerPrefs.GetFloat return 0.
        PlayerPrefs.DeleteKey("BestTime" + SceneManager.GetActiveScene().name);
        PlayerPrefs.DeleteKey("BestTimeFloat" + SceneManager.GetActiveScene().name);

        if (!PlayerData.persistentData) {

            // Each difficulty step adds 0.04 to a base lowered by 0.4, e.g. diff 1.0 with diffN 5
            // gives 1.0 - 0.4 + 0.2 = 0.8, and diffN 10 leaves 1.0.
            diff = diff - 0.4f + 0.04f * diffN;

        } else if (PlayerData.persistentData.IsSingleRace) {

            diff = diff - 0.4f + 0.04f * PlayerData.persistentData.SRDiff;
            diffN = PlayerData.persistentData.SRDiff;
            RaceManager.instance.totalLaps = PlayerData.persistentData.SRLaps;

            if (PlayerData.persistentData.IsQualifying) {

                txtQualifying.SetActive(true);
                txtRank.SetActive(false);

            }
        
        } else {

            diff = diff - 0.4f + 0.04f * PlayerData.persistentData.league.difficulty;
            diffN = PlayerData.persistentData.league.difficulty;
            // Career laps scale the track's laps by distance as a percentage with integer
            // division, e.g. 10 laps at distance 75 gives 750 / 100 = 7; stage must be a valid
            // index into tracks.
            RaceManager.instance.totalLaps = PlayerData.persistentData.league.tracks[PlayerData.persistentData.league.stage].laps * PlayerData.persistentData.league.distance / 100;

            // loadQ marks this event as qualifying, so the qualifying heading replaces the rank
            // label.
            if (PlayerData.persistentData.league.loadQ) {

                txtQualifying.SetActive(true);
                txtRank.SetActive(false);

            }
        }

        // Rerolls the boost values every 0.1 seconds, starting after 1 second.
        InvokeRepeating("boostR", 1.0f, 0.1f);

    }

    public float[] qTimes;
    public bool qCalculated;

    public bool controlRemoved;

    public int diffN;
    public float diff;
    public float diffCor;

    public bool finishON;

    public Material DustMaterial;

    public int boostPos1;
    public int boostPos2;
    public int boostPos3;

    void boostR () {

        // A lower power skews results higher, so 0.45 leans further toward 10 than 0.5 does.
        boostPos1 = GetRandomNumber(10, 1, 0.45f);
        boostPos2 = GetRandomNumber(10, 1, 0.45f);
        boostPos3 = GetRandomNumber(10, 1, 0.5f);

    }

    /// <summary>
    /// Maps a uniform p in [0,1) to floor(min + (max + 1 - min) * p^power). A power below 1 makes
    /// high numbers likelier, e.g. min 1, max 10, power 0.5, p 0.25: 0.25^0.5 = 0.5, and 1 + 10 *
    /// 0.5 gives 6.
    /// </summary>
    private int GetRandomNumber(int max, int min, float probabilityPower) {
        double probability = rnd.NextDouble();
        float c = Mathf.Floor(min + (max + 1 - min) * Mathf.Pow((float)probability, probabilityPower));
        return (int) c;
    }

    // Update is called once per frame
    void Update () {

        // Everything below runs every frame after the race ends, so work that must happen only
        // once is guarded by a flag.
        if (RaceManager.instance.raceCompleted) {

            // Career events read league.loadQ and league.grid; single races read IsQualifying and
            // srGrid.
            if (!PlayerData.persistentData.IsSingleRace) {

                if (PlayerData.persistentData.league.loadQ) {

                    // qCalculated keeps the qualifying times, which include random terms, from
                    // being rerolled and resorted every frame.
                    if (!qCalculated) {
                        displayResultsQ(PlayerData.persistentData.league.grid);
                    }
                
                } else {
                
                    // Race standings are rebuilt every frame, so a racer shown as Running...
                    // changes to a result once it finishes.
                    displayResultsR();
                }
            } else {

                if (PlayerData.persistentData.IsQualifying) {

                    if (!qCalculated) {
                        displayResultsQ(PlayerData.persistentData.srGrid);
                    }
                
                } else {

                    displayResultsR();

                }
            }

            // controlRemoved stops a second OpponentControl being added on later frames.
            if (!controlRemoved) {

                Destroy(playerPos.gameObject.GetComponent<PlayerControl>());
                playerPos.gameObject.AddComponent<OpponentControl>();
                controlRemoved = true;

            }
        }
    }
    
    /// <summary>
    /// Coins pay (11 - rank) * diffN, doubled for races, e.g. rank 1 at diffN 5 pays 50 after
    /// qualifying and 100 after a race.
    /// </summary>
    public void addResults() {

        // A single race's qualifying goes straight on to its race; every other event ends at the menu.
        string nextScene = "mainMenu";

        if (PlayerData.persistentData.IsSingleRace) {

            if (PlayerData.persistentData.IsQualifying) {

                nextScene = "levelload";

                // Qualifying sets earnedCoins to its own payout, and the single race that follows
                // adds to it, so earnedCoins covers both.
                PlayerData.persistentData.coins = PlayerData.persistentData.coins + (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.earnedCoins = (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.flagMSGC = true;
                // Clearing IsQualifying makes the next event of this single race run as a race.
                PlayerData.persistentData.IsQualifying = false;

            } else {

                PlayerData.persistentData.coins = PlayerData.persistentData.coins + 2 * (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.earnedCoins = PlayerData.persistentData.earnedCoins + 2 * (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.flagMSGC = true;

            }
        
        } else {

            if (PlayerData.persistentData.league.loadQ) {

                PlayerData.persistentData.league.loadQ = false;
                PlayerData.persistentData.coins = PlayerData.persistentData.coins + (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.earnedCoins = (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.flagMSGC = true;
                // Integer division halves the rating gain, e.g. rank 4 gives (11 - 4) / 2 = 3.
                PlayerData.persistentData.Rating = PlayerData.persistentData.Rating + (11 - playerPos.GetComponent<Statistics>().rank) / 2;

            } else {

                PlayerData.persistentData.coins = PlayerData.persistentData.coins + 2 * (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.earnedCoins = 2 * (11 - playerPos.GetComponent<Statistics>().rank) * diffN;
                PlayerData.persistentData.flagMSGC = true;

                // Points start at 9 for the best-placed racer and drop by one with each match, so
                // with 10 racers the last one gets 0.
                int pts = 9;

                // racerRanks is in finishing order; an Opponent-tagged racer matches a team by
                // aiDriver name, and the Player-tagged racer matches the team with isAI false.
                for (int i = 0; i < RankManager.instance.totalRacers; i++) {

                    foreach (careerTeam te in PlayerData.persistentData.league.grid)
                    {

                        if (te.isAI && RankManager.instance.racerRanks[i].racer.tag == "Opponent")
                        {

                            if (te.aiDriver == RankManager.instance.racerRanks[i].racer.name)
                            {

                                te.points = te.points + pts;
                                pts--;

                            }

                        }
                        else if (!te.isAI && RankManager.instance.racerRanks[i].racer.tag == "Player")
                        {

                            te.points = te.points + pts;
                            pts--;

                        }
                    }
                }

                // Moving to the next track and setting loadQ makes the following career event
                // start with qualifying.
                PlayerData.persistentData.league.stage++;
                PlayerData.persistentData.league.loadQ = true;
                // Each career race wears the tune-up values down by fixed amounts.
                PlayerData.persistentData.tuBrakes = PlayerData.persistentData.tuBrakes - 10.0f;
                PlayerData.persistentData.tuHandle = PlayerData.persistentData.tuHandle - 0.6f;
                PlayerData.persistentData.tuPower = PlayerData.persistentData.tuPower - 0.6f;
                // Prize money is the player team's raceBudget divided by rank with integer
                // division, e.g. 1000 at rank 3 gives 333.
                PlayerData.persistentData.teamMoney = PlayerData.persistentData.teamMoney + PlayerData.persistentData.league.getPlayerTeam().raceBudget / playerPos.GetComponent<Statistics>().rank;
                PlayerData.persistentData.Rating = PlayerData.persistentData.Rating + (11 - playerPos.GetComponent<Statistics>().rank);

            }
        }

        // After a career event the menu opens on the league panel.
        PlayerData.persistentData.flagLM = !PlayerData.persistentData.IsSingleRace;

        // Saving before LoadScene keeps the results once this scene unloads.
        PlayerData.persistentData.save();
        SceneManager.LoadScene(nextScene);

    }

    public void displayResultsQ(List<careerTeam> raceGrid) {

        foreach (careerTeam te in raceGrid)
        {
            // Generate random race result [ 2 decimal range over qualClass ]

            if (te.isAI)
            {

                // AI time = qTimes[qClass] + a random -0.5 to 1.5 + 0.9 per difficulty step below
                // 10, e.g. base 60 at diffN 7 gives 62.2 to 64.2.
                te.qTime = qTimes[playerPos.GetComponent<playerManager>().qClass] + UnityEngine.Random.Range(-0.5f, 1.5f) + (10 - diffN) * 0.9f;

            }
            else
            {

                // Read from a key cleared in Start, so a missing lap reads as 0, which CT_SortByQ
                // places first.
                te.qTime = PlayerPrefs.GetFloat("BestTimeFloat" + SceneManager.GetActiveScene().name);
            
            }
        }

        CT_SortByQ sortByQTime = new CT_SortByQ();
        // List.Sort reorders the passed grid itself, so the league or single-race grid stays in
        // qualifying order afterwards.
        raceGrid.Sort(sortByQTime);

        // The grid needs at least totalRacers teams.
        for (int i = 0; i < RankManager.instance.totalRacers; i++) {

            if (raceGrid[i].isAI) {

                stdNames[i].text = raceGrid[i].aiDriver;
                stdResult[i].text = FormatQTime(raceGrid[i].qTime);

            } else {

                // The player's row is shown in yellow.
                stdNames[i].color = Color.yellow;
                stdResult[i].color = Color.yellow;
                stdNames[i].text = PlayerData.persistentData.playerName;
                stdResult[i].text = FormatQTime(raceGrid[i].qTime);

            }
        }

        qCalculated = true;
        print ("Q Results Displayed");
    }


    public void displayResultsR() {

        // Rows follow RankManager's ranking: a finished racer shows its time, or laps behind if
        // lapped; any other racer shows Running....
        for (int i = 0; i < RankManager.instance.totalRacers; i++) {

            stdNames[i].text = RankManager.instance.racerRanks[i].racer.name;

            if (RankManager.instance.racerRanks[i].racer.GetComponent<Statistics>().finishedRace) {

                if (RankManager.instance.racerRanks[i].racer.GetComponent<Statistics>().lapped) {

                    // Laps behind = totalLaps - lap + 1, e.g. 10 total laps with lap 9 shows "+ 2
                    // laps".
                    stdResult[i].text = "+ " + (RaceManager.instance.totalLaps - RankManager.instance.racerRanks[i].racer.GetComponent<Statistics>().lap + 1) + " laps";

                }
                else {

                    stdResult[i].text = RankManager.instance.racerRanks[i].racer.GetComponent<Statistics>().totalRaceTime;

                }
            }else {

                stdResult[i].text = "Running...";

            }

        }
        print ("R Results Displayed");
    }

    /// <summary>
    /// Splits seconds into minutes, seconds and milliseconds, e.g. 83.5 gives 1, 83 % 60 = 23 and
    /// 83500 % 1000 = 500, shown as 01:23:500.
    /// </summary>
    public string FormatQTime(float time) {
        int minutes = (int)Mathf.Floor(time / 60.0f);
        int seconds = (int)time % 60;
        int milliseconds = (int)(time * 1000.0f) % 1000;

        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
    }
}

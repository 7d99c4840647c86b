/*
 * Runs the main menu. It swaps between panel objects, spins a preview car, and drives two flows.
 * The career flow covers team offers, signing, tune-ups, standings and league races. The
 * single-race flow covers coin unlocks for cars and tracks, lap and difficulty settings, and grid
 * setup. All progress lives on PlayerData.persistentData, which these methods read, change and
 * save after purchases or league changes. Every race starts the same way: a scene name is stored
 * in nextScene and the levelload scene is loaded. Team and track lists come from the gameData
 * component in dataScr, and selectedIndex is shared by the offer, car and track pickers, so each
 * picker resets it before use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;

public class mainMenu : MonoBehaviour {

    // puplic variables
    public static mainMenu menu;
    /// <summary>
    /// loadPanel shows one of these by index. Index 0 opens on start and after a finished season, 3
    /// holds team offers and 4 the signed team's screen.
    /// </summary>
    public GameObject[] panels;
    public GameObject standings;
    public GameObject btnFinishLeague;
    public GameObject btnLeagueRace;
    public GameObject btnUnlockCar;
    public GameObject btnUnlockTrack;
    public GameObject btnSelectCar;
    public GameObject btnSelectTrack;
    public GameObject pnlWl1;
    public GameObject pnlWl2;
    public GameObject pnlMSGCoins;
    public GameObject MSGReward;
    public GameObject MSGRewardT;
    public GameObject MSGbroke;
    public GameObject btnRV;
    public GameObject btnTeamRV;
    public Transform menuCarSpawnPos;
    public GameObject menuCarObj;
    public menuCar menuCarScr;
    public gameData dataScr;
    /// <summary>
    /// Filled by generateOffers; while the player browses offers, selectedIndex points into this
    /// list.
    /// </summary>
    public List<careerTeam> offers;
    /// <summary>
    /// This one cursor serves the offer list, the single-race car list and the track list. A picker
    /// that does not reset it would inherit another picker's position.
    /// </summary>
    public int selectedIndex;
    private int selectedLeague;
    /// <summary>
    /// Remembered so that loadSRCars(0) reopens the league chosen last time.
    /// </summary>
    private int SRLeague = 1;
    /// <summary>
    /// Assigned the dataScr.teamsL1 array itself, so any change to these team objects also changes
    /// the source data.
    /// </summary>
    private careerTeam[] srTeams;
    /// <summary>
    /// stdNames and stdResult are parallel rows filled in sorted standing order. Row i shows the
    /// name and the points or time of the i-th team.
    /// </summary>
    public Text[] stdNames;
    public Text[] stdResult;
    public Text txtEvent;
    public Text txtBudget;
    public Text txtTrack;
    public Text txtSRCarPrice;
    public Text txtSRTrackPrice;
    public Text txtSRLaps;
    public Text txtSRDiff;
    public Text txtCLLaps;
    public Text txtCLDiff;
    public Text txtOptSteerMode;
    public Text txtMsgCoins;
    public Text txtOTeam;
    public Text txtTUPower;
    public Text txtTUBrakes;
    public Text txtTUHandling;
    public Image imgTrack;
    public Button btnContinueLeague;
    public Button btnTuneHandle;
    public Button btnTunePower;
    public Button btnTuneBrakes;
    public Slider sldMusic;
    public Toggle tglSRQ;
    public Toggle tglDmg;
    public Toggle tglDust;

    // Use this for initialization
    void Start ()
	{
        tglDmg.isOn = PlayerData.persistentData.optDmg;
        tglDust.isOn = PlayerData.persistentData.optDust;
        // flagLM sends the menu straight to the team screen instead of panel 0. It is cleared
        // afterwards so only that one menu load skips the main panel.
        if (PlayerData.persistentData.flagLM)
        {
            loadLeague();
            PlayerData.persistentData.flagLM = false;
        }
        else
        {
            loadPanel(0);
        }
        selectedIndex = 0;
        // flagMSGC shows the earned-coins message once; then both the flag and the count are
        // cleared so it does not repeat.
        if (PlayerData.persistentData.flagMSGC)
        {
            pnlMSGCoins.SetActive(true);
            txtMsgCoins.text = "You earned " + PlayerData.persistentData.earnedCoins.ToString() + " coins";
            PlayerData.persistentData.flagMSGC = false;
            PlayerData.persistentData.earnedCoins = 0;
        }
        // Set so the ad callback in myAds can reach this menu's message objects and refresh the
        // tune-up screen.
        menu = this;
        gameObject.GetComponent<AudioSource>().volume = PlayerData.persistentData.optMusic;
        sldMusic.value = PlayerData.persistentData.optMusic;

        int x;
        // Random.Range with integers excludes the upper bound, so x is 1 to 100. The 25 values
        // from 76 to 100 show an ad, a 25% chance per menu start.
        x = UnityEngine.Random.Range(1, 101);
        if (x > 75)
        {
            Advertisement.Show();
        }
    }

	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// Every panel is hidden first so exactly one, panels[n], ends up visible.
    /// </summary>
    public void loadPanel(int n)
    {
        // close all panels
        foreach (GameObject p in panels)
        {
            p.SetActive(false);
        }
        panels[n].SetActive(true);
    }

    public void destroyMenuCar()
    {
        if (menuCarObj != null)
        {
            Destroy(menuCarObj);
        }
    }

    /// <summary>
    /// Drops the career in progress and saves at once, so the cleared state persists.
    /// </summary>
    public void unsetLeague()
    {
        PlayerData.persistentData.league = null;
        PlayerData.persistentData.save();
    }

    /// <summary>
    /// The Continue button is disabled and its label greyed while no league is stored.
    /// </summary>
    public void prepareLeagueMenu()
    {
        if (PlayerData.persistentData.league == null)
        {
            btnContinueLeague.interactable = false;
            btnContinueLeague.gameObject.GetComponentInChildren<Text>().color = Color.gray;
        }
        else
        {
            btnContinueLeague.interactable = true;
            btnContinueLeague.gameObject.GetComponentInChildren<Text>().color = Color.white;
        }
    }

    public void loadLeague()
    {
        loadPanel(4);
        loadTeam();
    }

    /// <summary>
    /// A league already in progress opens a warning panel (pnlWl1 for league 1, pnlWl2 otherwise)
    /// instead of starting over. Only when none exists does a new league load.
    /// </summary>
    public void checkForLeague(int l)
    {
        if (PlayerData.persistentData.league != null)
        {
            if (l == 1)
            {
                pnlWl1.SetActive(true);
            }
            else
            {
                pnlWl2.SetActive(true);
            }
        }
        else
        {
            loadNewLeague(l);
        }
    }

    /// <summary>
    /// Any league number other than 1 or 2 leaves the panels as they are, but selectedLeague is
    /// still stored for signTeam.
    /// </summary>
    public void loadNewLeague(int league)
    {
        if (league == 1)
        {
            loadPanel(3);
            generateOffers(1);
            loadOffer(0);
        }
        else if (league == 2)
        {
            loadPanel(3);
            generateOffers(2);
            loadOffer(0);
        }
        selectedLeague = league;
    }

    /// <summary>
    /// Rebuilds the offer list from scratch each call; only league 1 has a source list here.
    /// </summary>
    private void generateOffers(int lg)
    {
        offers = new List<careerTeam>();
        if (lg == 1)
        {
            foreach (careerTeam t in dataScr.teamsL1)
            {
                // A team offers a seat once its required rating is at most the player's. With
                // Rating 100, the teams rated 0, 5, 40 and 100 qualify, giving four offers.
                if (t.driverRtg <= PlayerData.persistentData.Rating)
                {
                    offers.Add(t);
                }
            }
        }
    }

    /// <summary>
    /// Step 0 jumps to the first offer, and 1 or -1 move one place but stop at either end. Any
    /// other value keeps the index, which just redraws the current offer.
    /// </summary>
    public void loadOffer(int step)
    {
        // The old preview is destroyed first so only one menu car stands at the spawn point.
        if (menuCarObj != null)
        {
            Destroy(menuCarObj);
        }
        if (step == 0)
        {
            selectedIndex = 0;
        }
        else if (step == 1 && selectedIndex < offers.Count - 1)
        {
            selectedIndex = selectedIndex + 1;
        }
        else if (step == -1 && selectedIndex > 0)
        {
            selectedIndex = selectedIndex - 1;
        }
        // The prefab path joins "MenuCars/mc" with the team's car, for example
        // "MenuCars/mcType1_11".
        menuCarObj = Instantiate(Resources.Load("MenuCars/mc" + offers[selectedIndex].car, typeof(GameObject)),
                menuCarSpawnPos.position, menuCarSpawnPos.rotation) as GameObject;
        txtOTeam.text = "Team: " + offers[selectedIndex].name + "\n Car: " + offers[selectedIndex].model + "\nSponsor money for 1st place: " + offers[selectedIndex].raceBudget.ToString();
    }

    /// <summary>
    /// Needs a league with a player team; it redraws the preview car and the next-event text from
    /// the league's stage.
    /// </summary>
    public void loadTeam()
    {
        if (menuCarObj != null)
        {
            Destroy(menuCarObj);
        }
        menuCarObj = Instantiate(Resources.Load("MenuCars/mc" + PlayerData.persistentData.league.getPlayerTeam().car, typeof(GameObject)),
                menuCarSpawnPos.position, menuCarSpawnPos.rotation) as GameObject;
        // stage counts finished events. When it equals the number of tracks, every track is done,
        // so only the finish button is shown.
        if (PlayerData.persistentData.league.stage == PlayerData.persistentData.league.tracks.Count)
        {
            txtEvent.text = string.Empty;
            btnFinishLeague.SetActive(true);
            btnLeagueRace.SetActive(false);
        }
        else
        {
            btnFinishLeague.SetActive(false);
            btnLeagueRace.SetActive(true);
            // loadQ marks that the qualifying session at tracks[stage] has not been run yet.
            if (PlayerData.persistentData.league.loadQ)
            {
                txtEvent.text = "Next Event: " + PlayerData.persistentData.league.tracks[PlayerData.persistentData.league.stage].trackName + " Qualifying";
            }
            else
            {
                txtEvent.text = "Next Event: " + PlayerData.persistentData.league.tracks[PlayerData.persistentData.league.stage].trackName;
            }
        }
    }

    public void loadRace()
    {
        // Leagues without qualifying force loadQ off so the race itself loads.
        if (!PlayerData.persistentData.league.usesQ)
        {
            PlayerData.persistentData.league.loadQ = false;
        }
        PlayerData.persistentData.IsSingleRace = false;
        // levelload reads nextScene on start and loads that scene.
        PlayerData.persistentData.nextScene = (PlayerData.persistentData.league.tracks[PlayerData.persistentData.league.stage].sceneName);
        SceneManager.LoadScene("levelload");
    }

    /// <summary>
    /// Signing fills the league's grid and marks the player's team. It then starts qualifying with
    /// all three tune values at 100 and opens the team panel. It saves last, after all fields are
    /// set.
    /// </summary>
    public void signTeam()
    {
        if (selectedLeague == 1)
        {
            PlayerData.persistentData.league = dataScr.league1;
            // Each team is rebuilt as a new careerTeam, so flags and points stored on grid entries
            // do not reach dataScr.teamsL1.
            PlayerData.persistentData.league.grid = dataScr.teamsL1.Select(t => new careerTeam(t.name, t.car, t.model, t.raceBudget, t.driverRtg, t.aiDriver)).ToList();
        }
        PlayerData.persistentData.teamName = offers[selectedIndex].name;
        PlayerData.persistentData.teamMoney = offers[selectedIndex].raceBudget;
        // The player's grid entry is found by team name and becomes the one non-AI team.
        foreach (careerTeam t in PlayerData.persistentData.league.grid)
        {
            if (t.name == PlayerData.persistentData.teamName)
            {
                t.isAI = false;
            }
        }
        PlayerData.persistentData.league.usesQ = true;
        PlayerData.persistentData.league.loadQ = true;
        PlayerData.persistentData.tuPower = 100;
        PlayerData.persistentData.tuBrakes = 100;
        PlayerData.persistentData.tuHandle = 100;
        loadPanel(4);
        loadTeam();
        PlayerData.persistentData.save();
    }
    
    /// <summary>
    /// Sort uses careerTeam's own ordering. The player's row shows playerName in yellow and AI rows
    /// show their driver in white.
    /// </summary>
    public void loadStandings()
    {
        PlayerData.persistentData.league.grid.Sort();
        int i = 0;
        foreach (careerTeam t in PlayerData.persistentData.league.grid)
        {
            if (t.isAI)
            {
                stdNames[i].text = t.aiDriver;
                stdNames[i].color = Color.white;
            }
            else
            {
                stdNames[i].text = PlayerData.persistentData.playerName;
                stdNames[i].color = Color.yellow;
            }
            stdResult[i].text = t.points.ToString();
            i++;
        }
    }

    public void loadStandingsQ()
    {
        // Orders the grid with CT_SortByQ before filling the rows.
        CT_SortByQ comp = new CT_SortByQ();
        PlayerData.persistentData.league.grid.Sort(comp);
        int i = 0;
        // Before qualifying is run the order is shown with placeholder dashes instead of times.
        if (PlayerData.persistentData.league.loadQ)
        {
            foreach (careerTeam t in PlayerData.persistentData.league.grid)
            {
                if (t.isAI)
                {
                    stdNames[i].text = t.aiDriver;
                    stdNames[i].color = Color.white;
                }
                else
                {
                    stdNames[i].text = PlayerData.persistentData.playerName;
                    stdNames[i].color = Color.yellow;
                }
                stdResult[i].text = "------";
                i++;
            }
        }
        else
        {
            foreach (careerTeam t in PlayerData.persistentData.league.grid)
            {
                if (t.isAI)
                {
                    stdNames[i].text = t.aiDriver;
                    stdNames[i].color = Color.white;
                }
                else
                {
                    stdNames[i].text = PlayerData.persistentData.playerName;
                    stdNames[i].color = Color.yellow;
                }
                stdResult[i].text = FormatQTime(t.qTime);
                i++;
            }
        }
    }
    
    /// <summary>
    /// Clears the league and team name so prepareLeagueMenu disables Continue. It then returns to
    /// panel 0 and saves.
    /// </summary>
    public void finishSeason()
    {
        PlayerData.persistentData.league = null;
        PlayerData.persistentData.teamName = null;
        btnFinishLeague.SetActive(false);
        loadPanel(0);
        PlayerData.persistentData.save();
    }

    /// <summary>
    /// The argument selects an upgrade: 1 engine, 2 handling, 3 brakes. Any other value, such as
    /// the 0 passed by myAds, buys nothing and only refreshes the labels and buttons.
    /// </summary>
    public void loadTuneUp(int t)
    {
        // The rewarded-video button appears only while TallyRounds is below stage and an ad is
        // ready. Each team reward raises TallyRounds by one, so rewards cannot outpace completed
        // stages through this button.
        if (PlayerData.persistentData.league.TallyRounds < PlayerData.persistentData.league.stage && 
            Advertisement.IsReady("rewardedVideo"))
        {
            btnTeamRV.SetActive(true);
        }
        else
        {
            btnTeamRV.SetActive(false);
        }
        // All three upgrades cost the league's tuneupCost.
        int p = PlayerData.persistentData.league.tuneupCost; int h = PlayerData.persistentData.league.tuneupCost; int b = PlayerData.persistentData.league.tuneupCost;
        // update attributes
        if (t == 1 && PlayerData.persistentData.teamMoney >= p)
        {
            // Up to 100 each purchase adds 1. Above it the value moves a twentieth of the way to
            // 120, so 101 becomes 101.95 and the steps shrink toward 120.
            if (PlayerData.persistentData.tuPower <= 100)
            {
                PlayerData.persistentData.tuPower = PlayerData.persistentData.tuPower + 1;
            }
            else
            {
                PlayerData.persistentData.tuPower = PlayerData.persistentData.tuPower + (120f - PlayerData.persistentData.tuPower) / 20f;
            }
            PlayerData.persistentData.teamMoney = PlayerData.persistentData.teamMoney - p;
        }
        else if (t == 2 && PlayerData.persistentData.teamMoney >= h)
        {
            if (PlayerData.persistentData.tuHandle <= 100)
            {
                PlayerData.persistentData.tuHandle = PlayerData.persistentData.tuHandle + 1;
            }
            else
            {
                PlayerData.persistentData.tuHandle = PlayerData.persistentData.tuHandle + (120f - PlayerData.persistentData.tuHandle) / 20f;
            }
            PlayerData.persistentData.teamMoney = PlayerData.persistentData.teamMoney - h;
        }
        else if (t == 3 && PlayerData.persistentData.teamMoney >= b)
        {
            // Brakes gain 5 up to 100. Beyond that they move a twentieth of the way to 150, so 105
            // becomes 107.25.
            if (PlayerData.persistentData.tuBrakes <= 100)
            {
                PlayerData.persistentData.tuBrakes = PlayerData.persistentData.tuBrakes + 5;
            }
            else
            {
                PlayerData.persistentData.tuBrakes = PlayerData.persistentData.tuBrakes + (150f - PlayerData.persistentData.tuBrakes) / 20f;
            }
            PlayerData.persistentData.teamMoney = PlayerData.persistentData.teamMoney - b;
        }
        // update buttons
        btnTunePower.gameObject.GetComponentInChildren<Text>().text = "Tune engine\n(" + PlayerData.persistentData.league.tuneupCost.ToString() + "$)";
        btnTuneHandle.gameObject.GetComponentInChildren<Text>().text = "Improve handling\n(" + PlayerData.persistentData.league.tuneupCost.ToString() + "$)";
        btnTuneBrakes.gameObject.GetComponentInChildren<Text>().text = "Improve brakes\n(" + PlayerData.persistentData.league.tuneupCost.ToString() + "$)";
        txtTUPower.text = PlayerData.persistentData.tuPower.ToString() + "%";
        txtTUBrakes.text = PlayerData.persistentData.tuBrakes.ToString() + "%";
        txtTUHandling.text = PlayerData.persistentData.tuHandle.ToString() + "%";
        // A button is disabled when the team cannot afford it or its value has reached its cap:
        // 120 for engine and handling, 150 for brakes.
        if (p > PlayerData.persistentData.teamMoney || PlayerData.persistentData.tuPower >= 120)
        {
            btnTunePower.interactable = false;
        } else
        {
            btnTunePower.interactable = true;
        }
        if (h > PlayerData.persistentData.teamMoney || PlayerData.persistentData.tuHandle >= 120)
        {
            btnTuneHandle.interactable = false;
        }
        else
        {
            btnTuneHandle.interactable = true;
        }
        if (b > PlayerData.persistentData.teamMoney || PlayerData.persistentData.tuBrakes >= 150)
        {
            btnTuneBrakes.interactable = false;
        }
        else
        {
            btnTuneBrakes.interactable = true;
        }
        txtBudget.text = "Team budget: " + PlayerData.persistentData.teamMoney.ToString() + "$";
    }

    /// <summary>
    /// An argument of 0 reuses the remembered league, while any other value becomes the new
    /// remembered league. Only league 1 supplies a car list.
    /// </summary>
    public void loadSRCars(int l)
    {
        if (l == 0)
        {
            l = SRLeague;
        }
        else
        {
            SRLeague = l;
        }
        selectedIndex = 0;
        if (l == 1)
        {
            srTeams = dataScr.teamsL1;
        }
    }

    public void getSRCar(int step)
    {
        // destroy old car
        if (menuCarObj != null)
        {
            Destroy(menuCarObj);
        }
        // The new index is clamped to the list, so stepping past either end stays put. For
        // example, index 9 plus 1 remains 9 with ten teams.
        selectedIndex = Mathf.Clamp((selectedIndex + step), 0, (srTeams.Length - 1));
        // The shown car becomes the single-race car even while locked. It is stored here so that
        // later resets of selectedIndex by the track picker do not lose it.
        PlayerData.persistentData.srPlayerCar = srTeams[selectedIndex].car;
        menuCarObj = Instantiate(Resources.Load("MenuCars/mc" + srTeams[selectedIndex].car, typeof(GameObject)),
                menuCarSpawnPos.position, menuCarSpawnPos.rotation) as GameObject;
        txtSRCarPrice.text = "Unlock Cost: " + srTeams[selectedIndex].raceBudget.ToString() + " coins";
        btnSelectCar.SetActive(false);
        btnUnlockCar.SetActive(true);
        // An owned car swaps the unlock button for the select button and clears the price text.
        foreach (string s in PlayerData.persistentData.uCars)
        {
            if (s == srTeams[selectedIndex].car)
            {
                btnUnlockCar.SetActive(false);
                btnSelectCar.SetActive(true);
                txtSRCarPrice.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// The car's raceBudget is its coin price. A successful purchase redraws through getSRCar(0) so
    /// the select button appears. Saving happens on both paths.
    /// </summary>
    public void unlockCar()
    {
        if (PlayerData.persistentData.coins >= srTeams[selectedIndex].raceBudget)
        {
            PlayerData.persistentData.coins = PlayerData.persistentData.coins - srTeams[selectedIndex].raceBudget;
            PlayerData.persistentData.uCars.Add(srTeams[selectedIndex].car);
            getSRCar(0);
        }
        else
        {
            // Without enough coins a message opens, offering a rewarded video only when one is
            // ready.
            MSGbroke.SetActive(true);
            if (Advertisement.IsReady("rewardedVideo"))
            {
                btnRV.SetActive(true);
            }
            else
            {
                btnRV.SetActive(false);
            }
        }
        PlayerData.persistentData.save();
    }

    public void loadSRTracks()
    {
        // destroy old car
        if (menuCarObj != null)
        {
            Destroy(menuCarObj);
        }
        selectedIndex = 0;
    }
    
    /// <summary>
    /// Same clamped stepping as getSRCar, over the allTracks scene names. The preview sprite is
    /// loaded from Resources under the same name as the scene.
    /// </summary>
    public void getSRTrack(int step)
    {
        selectedIndex = Mathf.Clamp((selectedIndex + step), 0, (dataScr.allTracks.Length - 1));
        txtTrack.text = string.Empty;
        imgTrack.sprite = Resources.Load(dataScr.allTracks[selectedIndex], typeof(Sprite)) as Sprite;
        txtSRTrackPrice.text = "Unlock Cost: 1000 coins";
        btnSelectTrack.SetActive(false);
        btnUnlockTrack.SetActive(true);
        foreach (string s in PlayerData.persistentData.uTracks)
        {
            if (s == dataScr.allTracks[selectedIndex])
            {
                btnUnlockTrack.SetActive(false);
                btnSelectTrack.SetActive(true);
                txtSRTrackPrice.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Tracks cost a flat 1000 coins, matching the price text set in getSRTrack.
    /// </summary>
    public void unlockTrack()
    {
        if (PlayerData.persistentData.coins >= 1000)
        {
            PlayerData.persistentData.coins = PlayerData.persistentData.coins - 1000;
            PlayerData.persistentData.uTracks.Add(dataScr.allTracks[selectedIndex]);
            getSRTrack(0);
        }
        else
        {
            MSGbroke.SetActive(true);
            if (Advertisement.IsReady("rewardedVideo"))
            {
                btnRV.SetActive(true);
            }
            else
            {
                btnRV.SetActive(false);
            }
        }
        PlayerData.persistentData.save();
    }

    /// <summary>
    /// The grid holds the srTeams objects themselves, with the one whose car matches srPlayerCar
    /// marked non-AI.
    /// </summary>
    public void loadSRace()
    {
        PlayerData.persistentData.IsSingleRace = true;
        PlayerData.persistentData.srGrid = new List<careerTeam>();
        foreach (careerTeam t in srTeams)
        {
            if (t.car == PlayerData.persistentData.srPlayerCar)
            {
                t.isAI = false;
                PlayerData.persistentData.srGrid.Add(t);
            }
            else
            {
                PlayerData.persistentData.srGrid.Add(t);
            }
        }
        // With qualifying on, IsQualifying tells each opponentManager to deactivate itself so the
        // player runs alone.
        if (PlayerData.persistentData.OptSingleRaceQualify)
        {
            PlayerData.persistentData.IsQualifying = true;
        }
        else
        {
            PlayerData.persistentData.IsQualifying = false;
            // Each slot f swaps with a random slot from f to the end, since the upper bound is
            // excluded. This shuffles the starting order without qualifying.
            for (var f = 0; f < PlayerData.persistentData.srGrid.Count; f++)
            {
                var temp = PlayerData.persistentData.srGrid[f];
                var r = UnityEngine.Random.Range(f, PlayerData.persistentData.srGrid.Count);
                PlayerData.persistentData.srGrid[f] = PlayerData.persistentData.srGrid[r];
                PlayerData.persistentData.srGrid[r] = temp;
            }
        }
        // selectedIndex here is the track picker's position set by getSRTrack.
        PlayerData.persistentData.nextScene = dataScr.allTracks[selectedIndex];
        SceneManager.LoadScene("levelload");
    }

    /// <summary>
    /// A step of 0 only shows the current value; other steps change laps within 5 to 50.
    /// </summary>
    public void setSRLaps(int step)
    {
        if (step == 0)
        {
            txtSRLaps.text = PlayerData.persistentData.SRLaps.ToString();
        }
        else
        {
            PlayerData.persistentData.SRLaps = Mathf.Clamp((PlayerData.persistentData.SRLaps + step), 5, 50);
            txtSRLaps.text = PlayerData.persistentData.SRLaps.ToString();
        }
    }

    public void setSRDiff(int step)
    {
        if (step == 0)
        {
            txtSRDiff.text = PlayerData.persistentData.SRDiff.ToString();
        }
        else
        {
            PlayerData.persistentData.SRDiff = Mathf.Clamp((PlayerData.persistentData.SRDiff + step), 1, 10);
            txtSRDiff.text = PlayerData.persistentData.SRDiff.ToString();
        }
    }

    /// <summary>
    /// A step of 0 resets the race distance to 100%. Other steps change it within 25 to 100.
    /// </summary>
    public void setCLLaps(int step)
    {
        if (step == 0)
        {
            PlayerData.persistentData.league.distance = 100;
            txtCLLaps.text = PlayerData.persistentData.league.distance.ToString() + "%";
        }
        else
        {
            PlayerData.persistentData.league.distance = Mathf.Clamp((PlayerData.persistentData.league.distance + step), 25, 100);
            txtCLLaps.text = PlayerData.persistentData.league.distance.ToString() + "%";
        }
    }

    /// <summary>
    /// A step of 0 resets difficulty to 5. Other steps change it within 1 to 10.
    /// </summary>
    public void setCLDiff(int step)
    {
        if (step == 0)
        {
            PlayerData.persistentData.league.difficulty = 5;
            txtCLDiff.text = PlayerData.persistentData.league.difficulty.ToString();
        }
        else
        {
            PlayerData.persistentData.league.difficulty = Mathf.Clamp((PlayerData.persistentData.league.difficulty + step), 1, 10);
            txtCLDiff.text = PlayerData.persistentData.league.difficulty.ToString();
        }
    }

    /// <summary>
    /// An empty field falls back to the name "Player".
    /// </summary>
    public void setName(InputField txt)
    {
        if (txt.text == string.Empty)
        {
            PlayerData.persistentData.playerName = "Player";
        }
        else
        {
            PlayerData.persistentData.playerName = txt.text;
        }
    }

    public void loadName(InputField txt)
    {
        txt.text = PlayerData.persistentData.playerName;
    }

    public void loadOptions()
    {
        txtOptSteerMode.text = PlayerPrefs.GetString("MobileControlType");
    }

    /// <summary>
    /// Toggles the MobileControlType preference. Any stored value other than "Touch", including
    /// none, becomes "Touch".
    /// </summary>
    public void setSteerMode()
    {
        if (PlayerPrefs.GetString("MobileControlType") == "Touch")
        {
            PlayerPrefs.SetString("MobileControlType", "Tilt");
        }
        else
        {
            PlayerPrefs.SetString("MobileControlType", "Touch");
        }
        txtOptSteerMode.text = PlayerPrefs.GetString("MobileControlType");
    }

    public void quitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Splits seconds into minutes, seconds and milliseconds. 83.4567 gives 1, 83 % 60 = 23 and
    /// 83456 % 1000 = 456, printed as "01:23:456".
    /// </summary>
    public string FormatQTime(float time)
    {
        var minutes = (int)Mathf.Floor(time / 60);
        var seconds = (int)time % 60;
        var fraction = (int)(time * 1000) % 1000;
        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
    }

    /// <summary>
    /// The type is stored on myAds before the video so its result callback knows the reward: 0
    /// gives coins, other values give team money.
    /// </summary>
    public void showALRV(int type)
    {
        myAds.inst.type = type;
        myAds.inst.ShowRewardedVideo();
    }

    /// <summary>
    /// Stores the slider value and applies it to the menu's AudioSource.
    /// </summary>
    public void setMusic()
    {
        PlayerData.persistentData.optMusic = sldMusic.value;
        gameObject.GetComponent<AudioSource>().volume = PlayerData.persistentData.optMusic;
    }

    public void setSRQ()
    {
        PlayerData.persistentData.OptSingleRaceQualify = tglSRQ.isOn;
    }

    public void setDmg()
    {
        PlayerData.persistentData.optDmg = tglDmg.isOn;
    }

    public void setDust()
    {
        PlayerData.persistentData.optDust = tglDust.isOn;
    }
}

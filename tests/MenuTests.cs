/*
 * Drives the main menu through the host by typing command lines such as "mainMenu <method>
 * <argument>" and "set <control> <value>". It then checks both the printed screen trace and the
 * PlayerData behind it. Each fact starts from the empty save folder that HostTest creates, and
 * calling Engine.Quit and then Start with no lines reboots the program on that same folder, which
 * is how persistence between sessions is checked. Screen assertions match exact newline-separated
 * sequences, so the order in which the menu shows and hides things is part of what is tested.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : HostTest
{
    /// <summary>
    /// Read again on every use, so after a reboot or scene reload it returns whatever mainMenu.menu
    /// then holds, never a cached object.
    /// </summary>
    static mainMenu Menu { get { return mainMenu.menu; } }

    [Fact]
    public void BootOpensTheMenuWithDefaultsThenWithTheSaveKeptOnQuit()
    {
        // showALRV 0 is the player's rewarded video; the trace goes from the 200-coin default to
        // 400 right after the reward message, so one reward adds 200 coins.
        string screen = Start("mainMenu showALRV 0");
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Data);
        // A fresh save owns exactly one car.
        Assert.Equal(new[] { "Type1_11" }, Data.uCars);
        Assert.Contains("panels0 shown", screen);
        Assert.Contains("CoinLabel: coins: 200", screen);
        Assert.Contains("MSGReward shown\nCoinLabel: coins: 400", screen);
        Engine.Quit();

        // Start with no lines reboots on the same folder; seeing 400 again shows the reward was
        // written to disk before quitting.
        Assert.Contains("CoinLabel: coins: 400", Start());
    }

    [Fact]
    public void MenuStartShowsOptionsCoinsMessageLeaguePanelMusicAndAnAdOneTimeInFour()
    {
        // Options and a signed league are set in one session and only read back after a reboot, so
        // the asserts below check what was saved, not live control state.
        Start("set tglDmg true", "mainMenu setDmg", "set sldMusic 0.3", "mainMenu setMusic", "mainMenu checkForLeague 1", "mainMenu signTeam");
        Engine.Quit();
        Start();
        Assert.True(Menu.tglDmg.isOn);
        Assert.False(Menu.tglDust.isOn);
        // The music level must reach both the slider and the menu's AudioSource.
        Assert.Equal((0.3f, 0.3f), (Menu.sldMusic.value, Menu.GetComponent<AudioSource>().volume));

        // Setting these flags by hand makes the next menu load report the 40 earned coins and open
        // the league panel (panels4) in place of the start panel; the load must then clear both
        // flags and the coin count so the message appears once.
        Data.flagMSGC = Data.flagLM = true;
        Data.earnedCoins = 40;
        SceneManager.LoadScene("mainMenu");
        string screen = Play("");
        Assert.Contains("pnlMSGCoins shown\ntxtMsgCoins: You earned 40 coins", screen);
        Assert.Contains("panels4 shown", screen);
        Assert.DoesNotContain("panels0 shown", screen);
        Assert.False(Data.flagMSGC || Data.flagLM);
        Assert.Equal(0, Data.earnedCoins);

        // Each reload rolls the ad chance again; at one in four, 200 reloads average 50 ads with a
        // spread of about 6, so the 20 to 80 window is wide enough not to fail by chance yet still
        // catches an ad shown always or never.
        int ads = 0;
        for (int i = 0; i < 200; i++)
        {
            SceneManager.LoadScene("mainMenu");
            if (Play("").Contains("ad shown")) ads++;
        }
        Assert.InRange(ads, 20, 80);
    }

    [Fact]
    public void PanelsSwitchAndContinueLeagueIsGreyedWithoutALeague()
    {
        // Without a league, prepareLeagueMenu greys the continue button both in the trace and by
        // colouring its label gray; after signing a team the same call enables it and the label
        // turns white.
        string screen = Start("mainMenu loadPanel 2", "mainMenu prepareLeagueMenu");
        Assert.Contains("panels0 hidden\npanels2 shown", screen);
        Assert.Contains("btnContinueLeague greyed", screen);
        Assert.Equal(Color.gray, Menu.btnContinueLeague.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().color);

        Assert.Contains("btnContinueLeague enabled", Play("mainMenu checkForLeague 1", "mainMenu signTeam", "mainMenu prepareLeagueMenu"));
        Assert.Equal(Color.white, Menu.btnContinueLeague.gameObject.GetComponentInChildren<UnityEngine.UI.Text>().color);
    }

    [Fact]
    public void NewCareerOffersTeamsByRatingToBrowseAndSignAndWarnsWhenALeagueRuns()
    {
        // At the default rating only one offer is built.
        string screen = Start("mainMenu checkForLeague 1", "mainMenu loadOffer 1");
        Assert.Contains("panels3 shown\ntxtOTeam: Team: Big Blue", screen);
        Assert.Single(Menu.offers);

        // Raising the rating to 45 widens the offers to three; three forward steps and one back
        // land on Smoking Diesel, and after a second of waiting its car model is expected to face
        // 340 degrees.
        Data.Rating = 45;
        screen = Play("mainMenu checkForLeague 1", "mainMenu loadOffer 1", "mainMenu loadOffer 1", "mainMenu loadOffer 1", "mainMenu loadOffer -1", "wait 1");
        Assert.Equal(3, Menu.offers.Count);
        Assert.Contains("txtOTeam: Team: briralin", screen);
        Assert.EndsWith("txtOTeam: Team: Smoking Diesel\n Car: Pete\nSponsor money for 1st place: 450\n", screen);
        Assert.Equal("MenuCars/mcType1_12(Clone)", Find<menuCar>().gameObject.name);
        Assert.Equal(340f, Find<menuCar>().transform.eulerAngles.y, 0);

        // Signing copies the offer into the save: name, the 450 sponsor money as budget, engine
        // tune at 100, a league that opens with qualifying, and the save file on disk.
        screen = Play("mainMenu signTeam");
        Assert.Contains("panels4 shown\nbtnLeagueRace shown\ntxtEvent: Next Event: Southern Dirt Qualifying", screen);
        Assert.Equal(("Smoking Diesel", 450, 100f), (Data.teamName, Data.teamMoney, Data.tuPower));
        Assert.Equal("Smoking Diesel", Data.league.getPlayerTeam().name);
        Assert.True(Data.league.usesQ && Data.league.loadQ);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "plrData.dat")));

        // With a league already running, asking for a new one shows a warning panel; the argument
        // picks which of the two warnings appears.
        Assert.Contains("pnlWl1 shown", Play("mainMenu checkForLeague 1"));
        Assert.Contains("pnlWl2 shown", Play("mainMenu checkForLeague 2"));
    }

    [Fact]
    public void LeaguePanelShowsTheNextEventThenFinishesTheSeasonAndUnsets()
    {
        Start("mainMenu checkForLeague 1", "mainMenu signTeam");
        // With qualifying done (loadQ false), stage 2 names the third track of the season.
        Data.league.loadQ = false;
        Data.league.stage = 2;
        Assert.Contains("txtEvent: Next Event: Hazy Mountains\n", Play("mainMenu loadLeague"));

        // Stage 5 lies past the last of five tracks, so the event text is empty, the finish button
        // replaces the race button, and finishSeason drops league and team name and goes back to
        // the start panel.
        Data.league.stage = 5;
        string screen = Play("mainMenu loadLeague", "mainMenu finishSeason");
        Assert.Contains("txtEvent: \nbtnFinishLeague shown\nbtnLeagueRace hidden\n", screen);
        Assert.Contains("btnFinishLeague hidden\npanels4 hidden\npanels0 shown", screen);
        Assert.Null(Data.league);
        Assert.Null(Data.teamName);

        // unsetLeague must clear the league too, and the cleared state must survive a reboot.
        Play("mainMenu checkForLeague 1", "mainMenu signTeam", "mainMenu unsetLeague");
        Assert.Null(Data.league);
        Engine.Quit();
        Start();
        Assert.Null(Data.league);
    }

    [Fact]
    public void StandingsListByPointsThenByQualifyingTime()
    {
        Start("set inpName Dana", "mainMenu setName inpName", "mainMenu checkForLeague 1", "mainMenu signTeam");
        // Giving one team 12 points and another 7 puts them first and second; the player's row,
        // second here, is the only one painted yellow.
        Data.league.grid[3].points = 12;
        Data.league.grid[0].points = 7;
        string screen = Play("mainMenu loadStandings");
        Assert.Contains("stdNames0: Scott\n", screen);
        Assert.Contains("stdResult0: 12\nstdNames1: Dana\n", screen);
        Assert.Equal(Color.yellow, Menu.stdNames[1].color);
        Assert.Equal(Color.white, Menu.stdNames[0].color);

        // While the league still waits for qualifying, times show as dashes.
        Assert.Contains("stdResult0: ------", Play("mainMenu loadStandingsQ"));
        Data.league.loadQ = false;
        // Player at 83.456 s, AI at 90 s: the player sorts first, and the times print as
        // minutes:seconds:milliseconds, 01:23:456 and 01:30:000.
        foreach (careerTeam t in Data.league.grid) t.qTime = t.isAI ? 90f : 83.456f;
        screen = Play("mainMenu loadStandingsQ");
        Assert.Contains("stdNames0: Dana\nstdResult0: 01:23:456\nstdNames1: Scott\nstdResult1: 01:30:000", screen);
    }

    [Fact]
    public void TuneUpSpendsTeamMoneyInStepsUpToTheCapsAndGreysWhenBroke()
    {
        Start("mainMenu checkForLeague 1", "mainMenu signTeam");
        // loadTuneUp 0 only redraws the panel: an upgrade costs 200$ and the budget is 400$.
        string screen = Play("mainMenu loadTuneUp 0");
        Assert.Contains("btnTunePower: Tune engine\n(200$)", screen);
        Assert.Contains("txtBudget: Team budget: 400$", screen);
        // One engine step adds 1% for 200$, leaving 200$; the team video button stays hidden here,
        // while it is shown after the setup further down.
        Play("mainMenu loadTuneUp 1");
        Assert.False(Menu.btnTeamRV.activeSelf);

        Assert.Equal((101f, 200), (Data.tuPower, Data.teamMoney));
        Data.tuHandle = 110f;
        // Handling moves by 0.5%: 110 to 110.5 spends the last 200$, after which every upgrade
        // button greys and a brake purchase leaves brakes at 100.
        screen = Play("mainMenu loadTuneUp 2");
        Assert.Equal((110.5f, 0), (Data.tuHandle, Data.teamMoney));
        Assert.Contains("txtTUHandling: 110.5%", screen);
        Assert.Contains("btnTunePower greyed\nbtnTuneHandle greyed\nbtnTuneBrakes greyed\ntxtBudget: Team budget: 0$", screen);
        Play("mainMenu loadTuneUp 3");
        Assert.Equal(100f, Data.tuBrakes);

        // With 1000$ and power already at 120, the engine button is disabled while the others stay
        // enabled, and a brake step goes from 100 to 105.
        Data.teamMoney = 1000;
        Data.tuPower = 120f;
        Data.league.stage = 1;
        screen = Play("mainMenu loadTuneUp 3");
        Assert.Equal(105f, Data.tuBrakes);
        Assert.Contains("btnTeamRV shown", screen);
        Assert.Contains("btnTuneHandle enabled\nbtnTuneBrakes enabled", screen);
        Assert.False(Menu.btnTunePower.interactable);
        // At 146 a brake step adds only 0.2, and at 150 the button greys although money is left.
        Data.tuBrakes = 146f;
        Play("mainMenu loadTuneUp 3");
        Assert.Equal(146.2f, Data.tuBrakes, 3);
        Data.tuBrakes = 150f;
        Assert.Contains("btnTuneBrakes greyed", Play("mainMenu loadTuneUp 0"));
    }

    [Fact]
    public void CareerSettingsSetDistanceAndDifficultyWithinBounds()
    {
        Start("mainMenu checkForLeague 1", "mainMenu signTeam");
        // A step of -80 stops distance at 25% and a step of 9 stops difficulty at 10; the stored
        // league values match the last texts shown.
        string screen = Play("mainMenu setCLLaps 0", "mainMenu setCLLaps 1", "mainMenu setCLLaps -80", "mainMenu setCLDiff 0", "mainMenu setCLDiff 9");
        Assert.Contains("txtCLLaps: 100%\ntxtCLLaps: 25%\ntxtCLDiff: 5\ntxtCLDiff: 10", screen);
        Assert.Equal((25, 10), (Data.league.distance, Data.league.difficulty));
    }

    [Fact]
    public void SingleRaceCarsAndTracksUnlockForCoinsOrSayBroke()
    {
        // Picking the second car shows its 450-coin price and swaps select for unlock; with the
        // default 200 coins, unlocking shows the broke message and a video offer and spends
        // nothing.
        string screen = Start("mainMenu loadSRCars 1", "mainMenu getSRCar 0", "mainMenu getSRCar 1", "mainMenu unlockCar");
        Assert.Contains("btnSelectCar shown", screen);
        Assert.Contains("txtSRCarPrice: Unlock Cost: 450 coins\nbtnSelectCar hidden\nbtnUnlockCar shown", screen);
        Assert.Contains("MSGbroke shown\nbtnRV shown", screen);
        Assert.Equal(200, Data.coins);

        // With 1500 coins the car (450) and the fourth track (1000) are both bought, leaving 50;
        // each unlock swaps unlock for select, and the track picture follows the choice.
        Data.coins = 1500;
        screen = Play("mainMenu unlockCar", "mainMenu loadSRTracks", "mainMenu getSRTrack 3", "mainMenu unlockTrack");
        Assert.Contains("btnUnlockCar hidden\nbtnSelectCar shown\ntxtSRCarPrice: \n", screen);
        Assert.Contains("txtSRTrackPrice: Unlock Cost: 1000 coins\nbtnUnlockTrack shown\nbtnUnlockTrack hidden\nbtnSelectTrack shown", screen);
        Assert.Equal(50, Data.coins);
        Assert.Equal("test4", Menu.imgTrack.sprite.name);
        Engine.Quit();
        Start();
        // Unlocked lists keep the order of purchase and survive a reboot.
        Assert.Equal(new[] { "Type1_11", "Type1_12" }, Data.uCars);
        Assert.Equal(new[] { "test1", "test4" }, Data.uTracks);
    }

    [Fact]
    public void SingleRaceLapsDifficultyAndQualifyingToggle()
    {
        // Laps end within 5 to 50 whatever the step; setSRQ reads tglSRQ when it runs, so the set
        // must come first.
        string screen = Start("mainMenu setSRLaps 0", "mainMenu setSRLaps -1", "mainMenu setSRLaps 60", "mainMenu setSRDiff 3", "set tglSRQ false", "mainMenu setSRQ");
        Assert.Contains("txtSRLaps: 5\ntxtSRLaps: 50\ntxtSRDiff: 4", screen);
        Assert.Equal((50, 4, false), (Data.SRLaps, Data.SRDiff, Data.OptSingleRaceQualify));
    }

    [Fact]
    public void RaceStartsReachTheTrackThroughLevelload()
    {
        // loadSRace ends on the chosen track's scene with qualifying on by default and ten teams,
        // the player's holding the chosen car.
        Start("mainMenu loadSRCars 1", "mainMenu getSRCar 0", "mainMenu loadSRTracks", "mainMenu getSRTrack 0", "mainMenu loadSRace");
        Assert.Equal("test1", SceneManager.GetActiveScene().name);
        Assert.True(Data.IsSingleRace && Data.IsQualifying);
        Assert.Equal(10, Data.srGrid.Count);
        Assert.Equal("Type1_11", Data.srGrid.Single(t => !t.isAI).car);

        // With qualifying off, every team still gets a different driver name.
        Start("set tglSRQ false", "mainMenu setSRQ", "mainMenu loadSRCars 1", "mainMenu getSRCar 0", "mainMenu loadSRTracks", "mainMenu getSRTrack 0", "mainMenu loadSRace");
        Assert.False(Data.IsQualifying);
        Assert.Equal(10, Data.srGrid.Select(t => t.aiDriver).Distinct().Count());

        // At stage 1 with qualifying switched off, a league race goes straight to that stage's
        // track and leaves loadQ false.
        Start("mainMenu checkForLeague 1", "mainMenu signTeam");
        Data.league.stage = 1;
        Data.league.usesQ = false;
        Play("mainMenu loadRace");
        Assert.Equal("test3", SceneManager.GetActiveScene().name);
        Assert.False(Data.IsSingleRace || Data.league.loadQ);

        // Buying and racing another car in a single race must leave the league alone: the race
        // grid gets Type1_12 while the league's player team stays Big Blue.
        Start("mainMenu loadNewLeague 1", "mainMenu signTeam");
        Data.coins = 450;
        Play("mainMenu loadSRCars 1", "mainMenu getSRCar 1", "mainMenu unlockCar", "mainMenu loadSRTracks", "mainMenu getSRTrack 0", "mainMenu loadSRace");
        Assert.Equal("Type1_12", Data.srGrid.Single(t => !t.isAI).car);
        Assert.Equal("Big Blue", Data.league.grid.Single(t => !t.isAI).name);
    }

    [Fact]
    public void OptionsSetNameSteeringMusicDamageAndDust()
    {
        // loadName copies the saved name back into the emptied field; setSteerMode flips Touch to
        // Tilt and stores it in PlayerPrefs under MobileControlType.
        string screen = Start("set inpName Dana", "mainMenu setName inpName", "set inpName", "mainMenu loadName inpName", "mainMenu loadOptions", "mainMenu setSteerMode");
        Assert.Equal("Dana", Find<UnityEngine.UI.InputField>().text);
        Assert.Contains("txtOptSteerMode: Touch\ntxtOptSteerMode: Tilt", screen);
        Assert.Equal("Tilt", PlayerPrefs.GetString("MobileControlType"));
        // An empty name falls back to Player.
        Play("set inpName", "mainMenu setName inpName", "set sldMusic 0.9", "mainMenu setMusic", "set tglDust true", "mainMenu setDust", "set tglDmg true", "mainMenu setDmg");
        Assert.Equal(("Player", 0.9f, true, true), (Data.playerName, Data.optMusic, Data.optDust, Data.optDmg));
        Assert.Equal(0.9f, Menu.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void RewardedVideoForTheTeamPaysTeamMoneyCountsAndRefreshesTheTuneUp()
    {
        Start("mainMenu checkForLeague 1", "mainMenu signTeam");
        // The team video pays 300$ into the budget in place of coins, counts one round in the
        // league tally, and redraws the tune-up budget.
        string screen = Play("mainMenu showALRV 1");
        Assert.Contains("rewardedVideo ad shown\n", screen);
        Assert.Contains("MSGRewardT shown", screen);
        Assert.Contains("txtBudget: Team budget: 700$", screen);
        Assert.Equal((700, 1), (Data.teamMoney, Data.league.TallyRounds));
    }
}

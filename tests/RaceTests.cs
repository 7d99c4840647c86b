using System.IO;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests : HostTest
{
    const string car = "mainMenu loadSRCars 1\nmainMenu getSRCar 0\nmainMenu loadSRTracks\nmainMenu getSRTrack 0";

    /// <summary>Starts a single race on test1 with the first car, with or without qualifying.</summary>
    string SingleRace(bool qualifying, params string[] more)
    {
        return Start(new[] { "set tglSRQ " + qualifying, "mainMenu setSRQ", car, "mainMenu loadSRace" }.Concat(more).ToArray());
    }

    static GameObject Car(string name) { return GameObject.Find(name); }

    [Fact]
    public void SingleRaceQualifiesThenRacesAndEndsAtTheMenuWithTheCoinsOfBoth()
    {
        string screen = SingleRace(true, "wait 60");
        Assert.Contains("txtQualifying shown\ntxtRank hidden\nJohnny hidden\nMarcus hidden", screen);
        Assert.True(RaceManager.instance.raceCompleted);
        Assert.Contains("stdNames0: Player\nstdResult0: 00:1", screen);
        Assert.Equal(Color.yellow, gameControl.Instance.stdResult[0].color);
        Assert.Equal(PlayerPrefs.GetFloat("BestTimeFloat" + "test1"), Data.srGrid[0].qTime);
        Assert.Equal(Data.srGrid.OrderBy(t => t.qTime), Data.srGrid);
        Assert.Null(Car("Player").GetComponent<PlayerControl>());
        Assert.NotNull(Car("Player").GetComponent<OpponentControl>());

        screen = Play("gameControl addResults", "wait 58");
        Assert.Equal(("test1", false), (SceneManager.GetActiveScene().name, Data.IsQualifying));
        Assert.DoesNotContain("txtQualifying shown", screen);
        Assert.Equal(5, RaceManager.instance.totalLaps);
        Assert.Contains("stdNames0: Player\nstdResult0: 00:5", screen);
        Assert.Contains("Running...", screen);
        Play("wait 10");
        Assert.All(gameControl.Instance.stdResult.Skip(1), t => Assert.Equal("+ 1 laps", t.text));

        screen = Play("gameControl addResults");
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("panels0 shown", screen);
        Assert.Contains("txtMsgCoins: You earned 30 coins", screen);
        Assert.Equal(230, Data.coins);
    }

    [Fact]
    public void CareerSeasonRunsQualifyingAndRaceOnFiveTracksToTheFinishButton()
    {
        Start("mainMenu checkForLeague 1", "mainMenu signTeam", "mainMenu setCLLaps 0", "mainMenu setCLLaps -75", "mainMenu setCLDiff 0");
        int money = 400, points = 0, rating = 0;
        for (int stage = 0; stage < 5; stage++)
        {
            Play("mainMenu loadRace", "wait 70");
            Assert.Equal(5, RaceManager.instance.totalLaps);
            int rank = Car("Player").GetComponent<Statistics>().rank;
            rating += (11 - rank) / 2;
            Assert.Contains("txtEvent: Next Event: " + Data.league.tracks[stage].trackName + "\n", Play("gameControl addResults"));
            Assert.Equal(Data.league.grid.OrderBy(t => t.qTime), Data.league.grid);

            Play("mainMenu loadRace", "wait 70");
            Assert.DoesNotContain(GameObject.Find("gameControl").GetComponent<gameControl>().stdResult, t => t.text == "Running...");
            rank = Car("Player").GetComponent<Statistics>().rank;
            money += 400 / rank;
            points += 10 - rank;
            rating += 11 - rank;
            Play("gameControl addResults");
            Assert.Equal(stage + 1, Data.league.stage);
            Assert.True(Data.league.loadQ);
        }
        Assert.True(Data.league.grid.Sum(t => t.points) == 5 * 45 && Data.league.getPlayerTeam().points == points);
        Assert.Equal((money, rating), (Data.teamMoney, Data.Rating));
        Assert.Equal(50f, Data.tuBrakes);
        Assert.Equal(97f, Data.tuHandle, 3);
        Assert.Equal(97f, Data.tuPower, 3);
        Assert.True(Menu().btnFinishLeague.activeSelf);
    }

    static mainMenu Menu() { return mainMenu.menu; }
}

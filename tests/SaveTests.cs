/*
 * Checks PlayerData and the career types directly, without the host: saving and loading through
 * plrData.dat, refusing a save that holds another type, and the sort orders and lookups the menus
 * depend on. Tests that touch the save first point Application.persistentDataPath at a new
 * temporary folder, because the path is static and shared with the host tests. The assembly-wide
 * setting in HostTest keeps them from running at the same time.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static PlayerData NewPlayerData()
    {
        // PlayerData is a component, so it is added to a GameObject, not made with new.
        return new GameObject("PlayerData").AddComponent<PlayerData>();
    }

    [Fact]
    public void ProgressSavedLoadsBackAndNoSaveStartsWithDefaults()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        PlayerData data = NewPlayerData();
        // Loading from an empty folder gives no league, one starting car and one starting track.
        data.load();
        Assert.Null(data.league);
        Assert.Equal(new[] { "Type1_11" }, data.uCars);
        Assert.Equal(new[] { "test1" }, data.uTracks);

        data.league = new careerLeague("Trucks", 200) { stage = 2, distance = 50 };
        data.league.grid.Add(new careerTeam("Big Blue", "Type1_11", "Pete", 400, 0, "Alex") { isAI = false, points = 7 });
        data.league.tracks.Add(new raceTrack("Southern Dirt", "test1", 20));
        data.playerName = "Dana";
        data.Rating = 37;
        data.coins = 950;
        data.teamMoney = 640;
        data.tuPower = 104.5f;
        data.tuBrakes = 90f;
        data.tuHandle = 101f;
        data.uCars.Add("Type1_7");
        data.uTracks.Add("test3");
        data.optMusic = 0.8f;
        data.optDmg = true;
        data.optDust = true;
        // Every field set above must come back in a second, separate instance.
        data.save();

        PlayerData loaded = NewPlayerData();
        loaded.load();
        Assert.Equal(2, loaded.league.stage);
        Assert.Equal(50, loaded.league.distance);
        Assert.Equal("Big Blue", loaded.league.getPlayerTeam().name);
        Assert.Equal(7, loaded.league.grid[0].points);
        Assert.Equal("test1", loaded.league.tracks[0].sceneName);
        Assert.Equal(("Dana", 37, 950, 640), (loaded.playerName, loaded.Rating, loaded.coins, loaded.teamMoney));
        Assert.Equal((104.5f, 90f, 101f), (loaded.tuPower, loaded.tuBrakes, loaded.tuHandle));
        Assert.Equal(new[] { "Type1_11", "Type1_7" }, loaded.uCars);
        Assert.Equal(new[] { "test1", "test3" }, loaded.uTracks);
        Assert.Equal((0.8f, true, true), (loaded.optMusic, loaded.optDmg, loaded.optDust));
    }

    [Fact]
    public void SaveHoldingAForeignTypeIsRefused()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "plrData.dat")))
        {
            // A well-formed BinaryFormatter stream of a dictionary, not of PlayerData; load must
            // throw SerializationException, not accept it.
            new BinaryFormatter().Serialize(file, new Dictionary<string, int> { { "coins", 99999 } });
        }
        Assert.Throws<SerializationException>(() => NewPlayerData().load());
    }

    static careerTeam Team(string driver, int points, float qTime, bool isAI = true)
    {
        return new careerTeam(driver + "'s team", "Type1_1", "ZAK", 500, 0, driver) { points = points, qTime = qTime, isAI = isAI };
    }

    [Fact]
    public void TeamsSortByPointsMostFirstAndByQualifyingTimeFastestFirst()
    {
        careerTeam a = Team("A", 3, 61f), b = Team("B", 9, 62.5f), c = Team("C", 5, 61.7f);
        List<careerTeam> grid = new List<careerTeam> { a, b, c };
        // The default sort puts most points first (9, 5, 3); CT_SortByQ puts the fastest time
        // first (61, 61.7, 62.5).
        grid.Sort();
        Assert.Equal(new[] { b, c, a }, grid);
        grid.Sort(new CT_SortByQ());
        Assert.Equal(new[] { a, c, b }, grid);
    }

    [Fact]
    public void LeagueFindsThePlayersTeamAndWipesQualifyingTimes()
    {
        careerLeague league = new careerLeague("Trucks", 200);
        league.grid.Add(Team("A", 0, 61f));
        // getPlayerTeam throws ArgumentOutOfRangeException when every team is AI, and otherwise
        // returns the non-AI team.
        Assert.Throws<System.ArgumentOutOfRangeException>(() => league.getPlayerTeam());
        league.grid.Add(Team("B", 0, 62f, false));
        Assert.Equal("B", league.getPlayerTeam().aiDriver);
        // whipeQTimes sets every team's qualifying time to 0.
        league.whipeQTimes();
        Assert.All(league.grid, t => Assert.Equal(0f, t.qTime));
    }
}

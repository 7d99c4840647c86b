/*
 * Runs whole races in the host, moving simulated time on with "wait <seconds>" and ending each
 * session with "gameControl addResults". It then checks race state, car tuning, AI behaviour,
 * camera and extras through components found in the scene. SingleRace puts the given setup lines
 * before a fixed car-and-track choice, so every single race here uses the first car on test1.
 * Several facts call Start or SingleRace more than once, and each call reboots the program on the
 * same save folder.
 */
using System.IO;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests : HostTest
{
    /// <summary>
    /// One string holding four command lines; Play joins its arguments with newlines, so the
    /// embedded separators still reach the program as separate lines, and the same holds for
    /// noQualifying.
    /// </summary>
    const string car = "mainMenu loadSRCars 1\nmainMenu getSRCar 0\nmainMenu loadSRTracks\nmainMenu getSRTrack 0";

    /// <summary>Starts a single race on test1 with the first car after the setup lines.</summary>
    string SingleRace(params string[] setup)
    {
        return Start(setup.Concat(new[] { car, "mainMenu loadSRace" }).ToArray());
    }

    const string noQualifying = "set tglSRQ false\nmainMenu setSRQ";

    static GameObject Car(string name) { return GameObject.Find(name); }

    [Fact]
    public void SingleRaceQualifiesThenRacesAndEndsAtTheMenuWithTheCoinsOfBoth()
    {
        // Sixty seconds lets qualifying end by itself; then the player's car has OpponentControl
        // in place of PlayerControl and a top speed of 15, the grid is sorted by time, and the
        // player's time equals the best time stored in PlayerPrefs for test1.
        string screen = SingleRace() + Play("wait 60");
        Assert.Contains("txtQualifying shown\ntxtRank hidden\nJohnny hidden\nMarcus hidden", screen);
        Assert.True(RaceManager.instance.raceCompleted);
        Assert.Contains("stdNames0: Player\nstdResult0: 00:1", screen);
        Assert.Equal(Color.yellow, gameControl.Instance.stdResult[0].color);
        Assert.Equal(PlayerPrefs.GetFloat("BestTimeFloat" + "test1"), Data.srGrid[0].qTime);
        Assert.Equal(Data.srGrid.OrderBy(t => t.qTime), Data.srGrid);
        Assert.Null(Car("Player").GetComponent<PlayerControl>());
        Assert.NotNull(Car("Player").GetComponent<OpponentControl>());
        Assert.Equal(15f, Car("Player").GetComponent<VehicleController>().maxSpeedForward);

        // addResults after qualifying reloads test1 for the 5-lap race, with Running... shown
        // while cars are still out; ten seconds later every other car is a lap down and also held
        // to 15.
        screen = Play("gameControl addResults", "wait 58");
        Assert.Equal(("test1", false), (SceneManager.GetActiveScene().name, Data.IsQualifying));
        Assert.DoesNotContain("txtQualifying shown", screen);
        Assert.Equal(5, RaceManager.instance.totalLaps);
        Assert.Contains("stdNames0: Player\nstdResult0: 00:5", screen);
        Assert.Contains("Running...", screen);
        Play("wait 10");
        Assert.All(gameControl.Instance.stdResult.Skip(1), t => Assert.Equal("+ 1 laps", t.text));
        Assert.Equal(15f, Car("George").GetComponent<VehicleController>().maxSpeedForward);

        // The final addResults returns to the menu having paid 30 coins for qualifying and race
        // together, 200 to 230.
        screen = Play("gameControl addResults");
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("panels0 shown", screen);
        Assert.Contains("txtMsgCoins: You earned 30 coins", screen);
        Assert.Equal(230, Data.coins);
    }

    [Fact]
    public void CareerSeasonRunsQualifyingAndRaceOnFiveTracksToTheFinishButton()
    {
        // -75 from 100% leaves 25% distance, so every race is expected at 5 laps.
        Start("mainMenu checkForLeague 1", "mainMenu signTeam", "mainMenu setCLLaps 0", "mainMenu setCLLaps -75", "mainMenu setCLDiff 0");
        // Running totals of the rewards expected per rank: qualifying adds (11 - rank) / 2 rating
        // with integer division, so rank 4 gives 3; a race adds 400 / rank money (rank 3 gives
        // 133), 10 - rank points and 11 - rank rating.
        int money = 400, points = 0, rating = 0;
        for (int stage = 0; stage < 5; stage++)
        {
            Play("mainMenu loadRace", "wait 75");
            Assert.Equal(5, RaceManager.instance.totalLaps);
            int rank = Car("Player").GetComponent<Statistics>().rank;
            rating += (11 - rank) / 2;
            // After qualifying the menu names the same stage's track again, since its race is
            // still to come, and the grid is sorted by qualifying time.
            Assert.Contains("txtEvent: Next Event: " + Data.league.tracks[stage].trackName + "\n", Play("gameControl addResults"));
            Assert.Equal(Data.league.grid.OrderBy(t => t.qTime), Data.league.grid);

            Play("mainMenu loadRace", "wait 75");
            // No car may still show Running..., so 75 seconds must cover the whole race.
            Assert.DoesNotContain(GameObject.Find("gameControl").GetComponent<gameControl>().stdResult, t => t.text == "Running...");
            rank = Car("Player").GetComponent<Statistics>().rank;
            money += 400 / rank;
            points += 10 - rank;
            rating += 11 - rank;
            Play("gameControl addResults");
            // Each race moves the stage on by one and arms qualifying for the next event.
            Assert.Equal(stage + 1, Data.league.stage);
            Assert.True(Data.league.loadQ);
        }
        // Ten cars scoring 9 down to 0 make 45 points a race, 225 over five races.
        Assert.True(Data.league.grid.Sum(t => t.points) == 5 * 45 && Data.league.getPlayerTeam().points == points);
        Assert.Equal((money, rating), (Data.teamMoney, Data.Rating));
        // After the season the tune-up is expected at 50 brakes and 97 engine and handling.
        Assert.Equal(50f, Data.tuBrakes);
        Assert.Equal(97f, Data.tuHandle, 3);
        Assert.Equal(97f, Data.tuPower, 3);
        Assert.True(Menu().btnFinishLeague.activeSelf);
    }

    static mainMenu Menu() { return mainMenu.menu; }

    [Fact]
    public void RaceSetupTakesDifficultyLapsAndTuningFromTheSingleRaceOrTheLeague()
    {
        // A difficulty step of 3 gives level 4 and factor 0.76, which AI cars also take as caution
        // speed; the player gets 30 top speed and 1.65 tyre friction against 1.8 for the AI.
        string screen = SingleRace(noQualifying, "mainMenu setSRDiff 3") + Play("wait 1.1");
        Assert.DoesNotContain("txtQualifying shown", screen);
        Assert.Equal((4, 0.76f), (gameControl.Instance.diffN, gameControl.Instance.diff));
        Assert.InRange(gameControl.Instance.boostPos3, 1, 10);
        OpponentControl ai = Car("Johnny").GetComponent<OpponentControl>();
        Assert.Equal((55f, 0.76f, 1.8f), (ai.cautionAngle, ai.cautionSpeed, Car("Johnny").GetComponent<VehicleController>().tireFriction));
        VehicleController player = Car("Player").GetComponent<VehicleController>();
        Assert.Equal((30f, 1.65f), (player.maxSpeedForward, player.tireFriction));

        // The league race opens with qualifying and 20 laps at 100% distance; a 110 engine tune
        // gives 30 × 1.1 = 33 top speed, and the 50 brake tune gives 1500 brake force.
        Start("mainMenu checkForLeague 1", "mainMenu signTeam", "mainMenu setCLLaps 0", "mainMenu setCLDiff 0");
        Data.tuPower = 110f;
        Data.tuBrakes = 50f;
        screen = Play("mainMenu loadRace");
        Assert.Contains("txtQualifying shown\ntxtRank hidden", screen);
        Assert.Equal((20, 0.8f), (RaceManager.instance.totalLaps, gameControl.Instance.diff));
        player = Car("Player").GetComponent<VehicleController>();
        Assert.Equal((33f, 1500f, 1.65f), (player.maxSpeedForward, player.maxBrakeForce, player.tireFriction));
    }

    [Fact]
    public void PlayerCarTurnsTheCameraInReverseClampsRollAndDragsOnWalls()
    {
        // Damage stays off on both player and AI cars unless the damage option is set.
        SingleRace(noQualifying);
        Play("wait 1");
        GameObject player = Car("Player");
        Rigidbody body = player.GetComponent<Rigidbody>();
        Assert.False(player.GetComponent<VehicleDamage>().enabled || Car("Johnny").GetComponent<VehicleDamage>().enabled);
        // Driving backwards turns the camera 180 degrees and a roll rate of 3 is cut to 0; a roll
        // rate of 0.5 is left alone, and three seconds later the camera is back at 0.
        body.velocity = new Vector3(0, 0, -10);
        body.angularVelocity = new Vector3(0, 0, 3);
        Play("");
        Assert.Equal(180f, Find<camFollow>().adjust);
        Assert.Equal(0f, body.angularVelocity.z);
        body.angularVelocity = new Vector3(0, 0, 0.5f);
        Play("wait 3");
        Assert.Equal((0f, 0.5f), (Find<camFollow>().adjust, body.angularVelocity.z));

        VehicleController vehicle = player.GetComponent<VehicleController>();
        // Touching another car adds no drag; staying on a wall sets aeroDrag to 40 until contact
        // ends.
        Play("playerManager OnCollisionStay Johnny");
        Assert.Equal(0f, vehicle.aeroDrag);
        Play("playerManager OnCollisionStay Wall");
        Assert.Equal(40f, vehicle.aeroDrag);
        Play("playerManager OnCollisionExit Wall");
        Assert.Equal(0f, vehicle.aeroDrag);
        float x = player.transform.position.x;
        // The wall trigger pushes the car toward negative x in both velocity and position.
        Play("wallForce OnTriggerStay Wall");
        Assert.True(body.velocity.x < 0 && player.transform.position.x < x);

        SingleRace("set tglDmg true", "mainMenu setDmg", noQualifying);
        Assert.True(Car("Player").GetComponent<VehicleDamage>().enabled && Car("Johnny").GetComponent<VehicleDamage>().enabled);
    }

    [Fact]
    public void AiCarsBoostAtTheBoostRanksClampRollAndSwitchDetailByDistance()
    {
        SingleRace(noQualifying);
        opponentManager first = Find<opponentManager>();
        // At 26 units ahead the opponent shows its low-detail model (lod1); at 20 behind, the full
        // one (lod0).
        first.transform.position = Car("Player").transform.position + new Vector3(0, 0, 26);
        string name = first.gameObject.name;
        Assert.Contains(name + " lod0 hidden\n" + name + " lod1 shown", Play("opponentManager optimize"));
        first.transform.position = Car("Player").transform.position + new Vector3(0, 0, -20);
        Assert.Contains(name + " lod0 shown\n" + name + " lod1 hidden", Play("opponentManager optimize"));

        // At a boost rank an opponent gets curve shape 0.6 and friction 1.9; with no boost ranks
        // it goes back to 0.5 and 1.8, and posCheck also zeroes its 2.5 roll rate.
        gameControl.Instance.boostPos2 = first.stats.rank;
        Play("opponentManager posCheck");
        Assert.Equal((0.6f, 1.9f), (first.vc.forceCurveShape, first.vc.tireFriction));
        gameControl.Instance.boostPos1 = gameControl.Instance.boostPos2 = gameControl.Instance.boostPos3 = 0;
        first.rb.angularVelocity = new Vector3(0, 0, 2.5f);
        Play("opponentManager posCheck");
        Assert.Equal((0.5f, 1.8f, 0f), (first.vc.forceCurveShape, first.vc.tireFriction, first.rb.angularVelocity.z));
    }

    [Fact]
    public void CameraFollowsTheCarThenSwitchesToTheDashAndBack()
    {
        SingleRace(noQualifying);
        Play("wait 3");
        Transform camera = Find<camFollow>().transform, player = Car("Player").transform;
        // The chase view sits 9 to 10.5 units behind, facing along the car; switchCam moves to the
        // dash at the car's own z, and switching back restores distance 6, height 1.5 and a
        // 60-degree field of view.
        Assert.InRange(player.position.z - camera.position.z, 9f, 10.5f);
        Assert.Equal(0f, camera.eulerAngles.y, 1);
        Play("camFollow switchCam");
        Assert.Equal(player.position.z, camera.position.z);
        Play("camFollow switchCam");
        Assert.Equal((6f, 1.5f, 60f), (Find<camFollow>().distance, Find<camFollow>().height, Find<Camera>().fieldOfView));
    }

    [Fact]
    public void DustOdometerFpsAndScreenshotKey()
    {
        string screen = SingleRace(noQualifying);
        float start = Car("Player").transform.position.z;
        // The overlay reads 20.0 ms, that is 1000 / 20 = 50 fps; two presses of n write
        // screenshots under ss, the odometer matches the distance driven along z, and with dust
        // off no dust object exists.
        screen += Play("wait 3", "key n", "key n");
        Assert.Null(GameObject.Find("dust"));
        Assert.Contains("20.0 ms (50 fps)", screen);
        Assert.Equal(Car("Player").transform.position.z - start, Find<Odometer>().totalDistance, 1);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ss", "Screenshot1.png")));

        // With dust on, the particles play and use the material held by gameControl.
        SingleRace("set tglDust true", "mainMenu setDust", noQualifying);
        Play("wait 3");
        Assert.True(Find<dust>().DustParticles.isPlaying);
        Assert.Same(gameControl.Instance.DustMaterial, Find<ParticleSystemRenderer>().material);
    }
}

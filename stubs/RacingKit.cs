// Stand-in for the racing kit: RaceManager, RankManager, Statistics, PlayerControl and OpponentControl,
// with the members the scripts read and set.
using System.Collections.Generic;
using UnityEngine;

public class RaceManager : MonoBehaviour
{
    public static RaceManager instance;
    public int totalLaps = 3;
    public bool raceCompleted;

    void Awake() { instance = this; }
}

public class RankManager : MonoBehaviour
{
    public class Racer { public GameObject racer; }

    public static RankManager instance;
    public int totalRacers;
    public List<Racer> racerRanks = new List<Racer>();

    void Awake() { instance = this; }
}

public class Statistics : MonoBehaviour
{
    public int rank;
    public int lap = 1;
    public bool finishedRace;
    public bool lapped;
    public string totalRaceTime;
}

public class PlayerControl : MonoBehaviour { }

public class OpponentControl : MonoBehaviour
{
    public float cautionAngle;
    public float cautionSpeed = 1f;
}

// Stand-in for the racing kit: RaceManager, RankManager, Statistics, PlayerControl and OpponentControl,
// with the members the scripts read and set. The track is a straight line of laps: a lap is a fixed
// distance, counted from the start line at z = 0 (the grid stands behind it). Statistics counts laps
// and times; a car finishes after RaceManager.totalLaps laps, or at its next crossing of the line once
// the winner has finished; RankManager ranks every car tagged Player or Opponent, hidden ones too.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RaceManager : MonoBehaviour
{
    public static RaceManager instance;
    public int totalLaps = 3;
    public bool raceCompleted;
    internal int finishers;

    void Awake() { instance = this; }
}

public class RankManager : MonoBehaviour
{
    public class Racer { public GameObject racer; }

    public static RankManager instance;
    public int totalRacers;
    public List<Racer> racerRanks = new List<Racer>();

    void Awake() { instance = this; }

    void Start()
    {
        racerRanks = Engine.objects.Where(o => o.tag == "Player" || o.tag == "Opponent").Select(o => new Racer { racer = o }).ToList();
        totalRacers = racerRanks.Count;
    }

    /// <summary>Finished cars in finishing order, then the rest by the distance they have covered.</summary>
    void Update()
    {
        racerRanks = racerRanks.OrderBy(r => Of(r).order == 0 ? int.MaxValue : Of(r).order).ThenByDescending(r => Of(r).progress).ToList();
        for (int i = 0; i < totalRacers; i++) Of(racerRanks[i]).rank = i + 1;
    }

    static Statistics Of(Racer r) { return r.racer.GetComponent<Statistics>(); }
}

public class Statistics : MonoBehaviour
{
    public int rank;
    public int lap = 1;
    public bool finishedRace;
    public bool lapped;
    public string totalRaceTime;
    internal float progress;
    internal int order;
    const float lapLength = 400f;
    float startTime, lapStart, bestLap;
    Vector3 last;

    void Start()
    {
        last = transform.position;
        progress = last.z;
        startTime = lapStart = Engine.time;
    }

    void Update()
    {
        if (finishedRace) return;
        progress += Vector3.Distance(last, transform.position);
        last = transform.position;
        if (progress < lap * lapLength) return;

        float now = Engine.time;
        string scene = SceneManager.GetActiveScene().name;
        if (tag == "Player" && (bestLap == 0f || now - lapStart < bestLap))
        {
            bestLap = now - lapStart;
            PlayerPrefs.SetFloat("BestTimeFloat" + scene, bestLap);
            PlayerPrefs.SetString("BestTime" + scene, Format(bestLap));
        }
        lapStart = now;
        lap++;
        RaceManager race = RaceManager.instance;
        if (lap <= race.totalLaps && race.finishers == 0) return;
        finishedRace = true;
        lapped = lap <= race.totalLaps;
        order = ++race.finishers;
        totalRaceTime = Format(now - startTime);
        if (tag == "Player") race.raceCompleted = true;
        foreach (Component c in gameObject.components.ToList()) Engine.Send(c, "finishProcedure");
    }

    static string Format(float time)
    {
        return string.Format("{0:00}:{1:00}:{2:000}", (int)(time / 60), (int)time % 60, (int)(time * 1000) % 1000);
    }
}

public class PlayerControl : MonoBehaviour { }

public class OpponentControl : MonoBehaviour
{
    public float cautionAngle;
    public float cautionSpeed = 1f;
}

/*
 * Holds one career championship: its grid of teams, its tracks, with stage as the index of the
 * current track, and the flags that gameControl reads to set up and score each event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class careerLeague
{
    public string name;
    public List<careerTeam> grid;
    public List<raceTrack> tracks;
    public int tuneupCost;
    public int stage;
    public bool usesQ;
    public bool loadQ;
    public int distance;
    public int difficulty;
    public int TallyRounds;

    public careerLeague(string nme, int tuCost)
    {

        name = nme;
        stage = 0;
        tuneupCost = tuCost;
        tracks = new List<raceTrack>();
        grid = new List<careerTeam>();
		TallyRounds = 0;

    }

    public careerTeam getPlayerTeam()
    {

        // The player team is the first entry with isAI false; if there is none, FindIndex gives -1
        // and the indexer throws.
        int playerIndex = grid.FindIndex(t => !t.isAI);
        return grid[playerIndex];

    }
    public void whipeQTimes() {

        foreach (careerTeam team in grid) {

            team.qTime = 0f;

        }
    
    }

}

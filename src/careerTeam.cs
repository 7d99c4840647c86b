/*
 * One team in a career grid. It starts as an AI entry with zero points, gains points after each
 * career race, and holds its latest qualifying time in qTime.
 */
using UnityEngine;

[System.Serializable]
public class careerTeam : System.IComparable<careerTeam>
{
    public string name;
    public string car;
    public string model;
    public int raceBudget;
    public int driverRtg;
    public string aiDriver;
    public bool isAI;
    public int points;
    public int posFinal;
    public float qTime;

    public careerTeam(string nme, string crn, string mdl, int bdg, int rtg, string aiNme)
    {
        name = nme;
        car = crn;
        model = mdl;
        raceBudget = bdg;
        driverRtg = rtg;
        aiDriver = aiNme;
        isAI = true;
        points = 0;
    }

    // Implementing IComparable
    public int CompareTo(careerTeam other) {
        // The comparison is reversed, so sorting with it puts the highest points first, e.g. 18,
        // 9, 0.
        if (this.points < other.points)
            return 1; 
        if (this.points > other.points)
            return -1;
        return 0;
    }
}

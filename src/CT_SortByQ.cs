/*
 * Orders career teams by qTime ascending, so the fastest qualifying time sorts first.
 */
using System.Collections.Generic;
using System.Collections;

public class CT_SortByQ : IComparer<careerTeam>
{

    public int Compare(careerTeam ct1, careerTeam ct2)
    {
        if (ct1.qTime > ct2.qTime) return 1;
        if (ct1.qTime < ct2.qTime) return -1;
        return 0;
    }
}

/*
 * Groups three missions so they are switched on or off together; the set counts as complete only
 * when each of the three has Progress at or above its Goal.
 */
using UnityEngine;

public class MissionSet
{
    public Mission MissionA;
    public Mission MissionB;
    public Mission MissionC;

    public MissionSet(Mission a, Mission b, Mission c)
    {
        MissionA = a;
        MissionB = b;
        MissionC = c;
    }

    public void Activate()
    {
        // The chained assignment sets all three flags in one statement.
        MissionA.Active = MissionB.Active = MissionC.Active = true;
    }

    public void Deactivate()
    {
        MissionA.Active = MissionB.Active = MissionC.Active = false;
    }

    public bool IsComplete()
    {
        // Check if the entire MissionSet is complete.
        if (MissionA.Progress >= MissionA.Goal && MissionB.Progress >= MissionB.Goal && MissionC.Progress >= MissionC.Goal)
        {
            return true;
        }
        return false;
    }
}

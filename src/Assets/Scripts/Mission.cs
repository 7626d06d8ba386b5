/*
 * Defines a fixed ladder of mission sets, three missions each, tracks each mission's progress
 * toward its goal and stores that progress through PlayerData. Every Mission adds itself to a
 * shared static list when constructed, and SaveAll, LoadAll and ResetOneRunMissions walk that
 * list. Game code reports events through AddProgressToMissions, which feeds only the current set.
 * The Progress setter clamps at the goal, sends completion notifications and analytics, then calls
 * UpdateCurrentMissionSet, which picks the first incomplete set, stores its index and activates
 * it. LoadAll restores all progress before choosing the set, because the choice depends on which
 * sets are complete.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// One mission with a type, a goal, a cost and saved progress; the static members hold the whole
/// mission ladder and the index of the set being played.
/// </summary>
public class Mission
{
    /// <summary>
    /// Index into MissionSets of the set now being played. UpdateCurrentMissionSet sets it to
    /// MissionSets.Length once every set is complete, so the per-event methods compare it with
    /// Length before indexing.
    /// </summary>
    public static int CurrentMissionIndex = 0;
    /// <summary>
    /// Registry that every constructed Mission adds itself to; nothing removes entries. It must be
    /// declared above MissionSets: static field initializers run in textual order, so the list has
    /// to exist before the table's constructors call Add on it.
    /// </summary>
    public static List<Mission> m_MissionList = new List<Mission>();
    public static List<int> MissionSetsCompletedThisRun = new List<int>();

    /// <summary>
    /// Besides being shown to the player, the name forms the PlayerData key ("M" + name) that Save
    /// and Load use. Missions sharing a name therefore read and write the same stored value.
    /// </summary>
    private string m_Name = "INVALID NAME";
    private string m_Description = "INVALID DESC";
    /// <summary>
    /// Progress is clamped to m_Goal by the Progress setter, so a completed mission holds exactly
    /// m_Goal.
    /// </summary>
    private float m_Progress = 0.0f;
    private float m_Goal = 0.0f;
    /// <summary>
    /// Cost copied from the table; every mission in a set is given the same value.
    /// </summary>
    private int m_Cost = 0;
    /// <summary>
    /// Table entries that do not set a type get the enum's default (zero) value.
    /// </summary>
    private MissionType m_MissionType;
    /// <summary>
    /// When true, ResetOneRunMissions wipes unfinished progress, and the description gains "in one
    /// run".
    /// </summary>
    private bool m_OneRun = false;
    /// <summary>
    /// Set whenever progress changes through the setter or ResetMission, and cleared by Save, so
    /// SaveAll writes only missions that changed.
    /// </summary>
    private bool m_IsDirty = false;

    /// <summary>
    /// Gate for the Progress setter: while false, every assignment to Progress is ignored.
    /// </summary>
    public bool Active;

    /// <summary>
    /// The ordered progression of 39 sets, each built from three missions (MissionA, MissionB,
    /// MissionC). Each Mission created here also lands in m_MissionList, so the registry holds
    /// these 117 missions in table order. UpdateCurrentMissionSet walks this array from index 0, so
    /// array order is the order in which sets unlock.
    /// </summary>
    public static MissionSet[] MissionSets = new MissionSet[]
    {
        // -- Cost Level 1
        new MissionSet(new Mission{ m_Name = "Mission 1", m_Goal = 500, m_Cost = 500 },
                       new Mission{ m_Name = "Mission 2", m_Goal = 2000, m_Cost = 500, m_MissionType = MissionType.RunDistance },
                       new Mission{ m_Name = "Mission 3", m_Goal = 50000, m_Cost = 500, m_MissionType = MissionType.GainPoints }),

        // -- Cost Level 2
        new MissionSet(new Mission{ m_Name = "Mission 4", m_Goal = 75, m_Cost = 1200, m_MissionType = MissionType.HitChavs },
                       new Mission{ m_Name = "Mission 5", m_Goal = 200, m_Cost = 1200, m_OneRun = true },
                       new Mission{ m_Name = "Mission 6", m_Goal = 20, m_Cost = 1200, m_MissionType = MissionType.Jumps }),

        // -- Cost Level 3
        new MissionSet(new Mission{ m_Name = "Mission 7", m_Goal = 3, m_Cost = 1500, m_MissionType = MissionType.Powerups },
                       new Mission{ m_Name = "Mission 8", m_Goal = 30, m_Cost = 1500, m_MissionType = MissionType.Slides },
                       new Mission{ m_Name = "Mission 9", m_Goal = 2000, m_Cost = 1500, m_MissionType = MissionType.SpendCoins }),

        // -- Cost Level 4
        new MissionSet(new Mission{ m_Name = "Mission 10", m_Goal = 1, m_Cost = 1600, m_MissionType = MissionType.CompleteDailyTask },
                       new Mission{ m_Name = "Mission 11", m_Goal = 20, m_Cost = 1600, m_MissionType = MissionType.DuckObstacle },
                       new Mission{ m_Name = "Mission 12", m_Goal = 250000, m_Cost = 1600, m_MissionType = MissionType.GainPoints, m_OneRun = true }),

        // -- Cost Level 5
        new MissionSet(new Mission{ m_Name = "Mission 13", m_Goal = 2500, m_Cost = 1700 },
                       new Mission{ m_Name = "Mission 14", m_Goal = 30, m_Cost = 1700, m_MissionType = MissionType.Jumps, m_OneRun = true },
                       new Mission{ m_Name = "Mission 15", m_Goal = 2, m_Cost = 1700, m_MissionType = MissionType.DoubleJumps }),

        // -- Cost Level 6
        new MissionSet(new Mission{ m_Name = "Mission 16", m_Goal = 1, m_Cost = 1900, m_MissionType = MissionType.Resurrections },
                       new Mission{ m_Name = "Mission 17", m_Goal = 5, m_Cost = 1900, m_MissionType = MissionType.PowerupMagnet },
                       new Mission{ m_Name = "Mission 18", m_Goal = 2, m_Cost = 1900, m_MissionType = MissionType.Die }),

        // -- Cost Level 7
        new MissionSet(new Mission{ m_Name = "Mission 19", m_Goal = 2, m_Cost = 2100, m_MissionType = MissionType.PowerupSprint },
                       new Mission{ m_Name = "Mission 20", m_Goal = 8, m_Cost = 2100, m_MissionType = MissionType.Powerups },
                       new Mission{ m_Name = "Mission 21", m_Goal = 1, m_Cost = 2100, m_MissionType = MissionType.Boost }),

        // -- Cost Level 8
        new MissionSet(new Mission{m_Name = "Mission 22", m_Goal = 20, m_Cost = 2300, m_MissionType = MissionType.DoubleJumps },
                       new Mission{ m_Name = "Mission 23", m_Goal = 200, m_Cost = 2300, m_MissionType = MissionType.PickupWithMagnet },
                       new Mission{ m_Name = "Mission 24", m_Goal = 2000, m_Cost = 2300, m_MissionType = MissionType.RunDistance, m_OneRun = true }),

        // -- Cost Level 9
        new MissionSet(new Mission{m_Name = "Mission 25", m_Goal = 1, m_Cost = 2500, m_MissionType = MissionType.ResurrectionsWithoutUse },
                       new Mission{ m_Name = "Mission 26", m_Goal = 300, m_Cost = 2500, m_MissionType = MissionType.HitChavs },
                       new Mission{ m_Name = "Mission 27", m_Goal = 100, m_Cost = 2500, m_MissionType = MissionType.Slides }),

        // -- Cost Level 10
        new MissionSet(new Mission{ m_Name = "Mission 28", m_Goal = 1000000, m_Cost = 2700, m_MissionType = MissionType.GainPoints },
                       new Mission{ m_Name = "Mission 29", m_Goal = 12, m_Cost = 2700, m_MissionType = MissionType.Powerups },
                       new Mission{ m_Name = "Mission 30", m_Goal = 40, m_Cost = 2700, m_MissionType = MissionType.MissChavs }),

        // -- Cost Level 11
        new MissionSet(new Mission{ m_Name = "Mission 31", m_Goal = 20000, m_Cost = 2900, m_MissionType = MissionType.RunDistance },
                       new Mission{ m_Name = "Mission 32", m_Goal = 50, m_Cost = 2900, m_MissionType = MissionType.Jumps },
                       new Mission{ m_Name = "Mission 33", m_Goal = 4000, m_Cost = 2900 }),

        // -- Cost Level 12
        new MissionSet(new Mission{ m_Name = "Mission 34", m_Goal = 2, m_Cost = 3100, m_MissionType = MissionType.CompleteDailyTask },
                       new Mission{ m_Name = "Mission 35", m_Goal = 40, m_Cost = 3100, m_MissionType = MissionType.DuckObstacle },
                       new Mission{ m_Name = "Mission 36", m_Goal = 5, m_Cost = 3100, m_MissionType = MissionType.PowerupSlowTime }),

        // -- Cost Level 13
        new MissionSet(new Mission{ m_Name = "Mission 37", m_Goal = 5, m_Cost = 3300, m_MissionType = MissionType.PlayGame },
                       new Mission{ m_Name = "Mission 38", m_Goal = 400, m_Cost = 3300, m_MissionType = MissionType.PickupWithMagnet },
                       new Mission{ m_Name = "Mission 39", m_Goal = 10, m_Cost = 3300, m_MissionType = MissionType.PowerupMagnet }),

        // -- Cost Level 14
        new MissionSet(new Mission{ m_Name = "Mission 40", m_Goal = 50, m_Cost = 3500, m_MissionType = MissionType.DoubleJumps },
                       new Mission{ m_Name = "Mission 41", m_Goal = 5, m_Cost = 3500, m_MissionType = MissionType.PowerupSprint },
                       new Mission{ m_Name = "Mission 42", m_Goal = 5000, m_Cost = 3500 }),

        // -- Cost Level 15
        new MissionSet(new Mission{ m_Name = "Mission 42", m_Goal = 5000000, m_Cost = 3700, m_MissionType = MissionType.GainPoints },
                       new Mission{ m_Name = "Mission 43", m_Goal = 500, m_Cost = 3700, m_OneRun = true },
                       new Mission{ m_Name = "Mission 44", m_Goal = 15, m_Cost = 3700, m_MissionType = MissionType.Powerups }),

        // -- Cost Level 16
        new MissionSet(new Mission{ m_Name = "Mission 45", m_Goal = 3, m_Cost = 3900, m_MissionType = MissionType.CompleteDailyTask },
                       new Mission{ m_Name = "Mission 46", m_Goal = 3, m_Cost = 3900, m_MissionType = MissionType.PowerupCoinMultiplier },
                       new Mission{ m_Name = "Mission 47", m_Goal = 3, m_Cost = 3900, m_MissionType = MissionType.Boost }),

        // -- Cost Level 17
        new MissionSet(new Mission{ m_Name = "Mission 48", m_Goal = 10000000, m_Cost = 4100, m_MissionType = MissionType.GainPoints },
                       new Mission{ m_Name = "Mission 49", m_Goal = 200, m_Cost = 4100, m_MissionType = MissionType.Slides },
                       new Mission{ m_Name = "Mission 50", m_Goal = 15, m_Cost = 4100, m_MissionType = MissionType.PowerupMagnet }),

        // -- Cost Level 18
        new MissionSet(new Mission{ m_Name = "Mission 51", m_Goal = 10, m_Cost = 4300, m_MissionType = MissionType.PowerupSprint },
                       new Mission{ m_Name = "Mission 52", m_Goal = 4000, m_Cost = 4300, m_MissionType = MissionType.SpendCoins },
                       new Mission{ m_Name = "Mission 53", m_Goal = 5000, m_Cost = 4300, m_MissionType = MissionType.RunDistanceAsOtherCharacter }),

        // -- Cost Level 19
        new MissionSet(new Mission{ m_Name = "Mission 54", m_Goal = 5, m_Cost = 4500, m_MissionType = MissionType.Resurrections },
                       new Mission{ m_Name = "Mission 55", m_Goal = 50, m_Cost = 4500, m_MissionType = MissionType.JumpObstacle },
                       new Mission{ m_Name = "Mission 56", m_Goal = 5, m_Cost = 4500, m_MissionType = MissionType.Boost }),

        // -- Cost Level 20
        new MissionSet(new Mission{ m_Name = "Mission 57", m_Goal = 15000000, m_Cost = 4700, m_MissionType = MissionType.GainPoints },
                       new Mission{ m_Name = "Mission 58", m_Goal = 40, m_Cost = 4700, m_MissionType = MissionType.Jumps, m_OneRun = true },
                       new Mission{ m_Name = "Mission 59", m_Goal = 25, m_Cost = 4700, m_MissionType = MissionType.Powerups }),

        // -- Cost Level 21
        new MissionSet(new Mission{ m_Name = "Mission 60", m_Goal = 15, m_Cost = 4900, m_MissionType = MissionType.PowerupSlowTime },
                       new Mission{ m_Name = "Mission 61", m_Goal = 500, m_Cost = 4900, m_MissionType = MissionType.PickupWithMagnet },
                       new Mission{ m_Name = "Mission 62", m_Goal = 25000, m_Cost = 4900, m_MissionType = MissionType.RunDistance }),

        // -- Cost Level 22
        new MissionSet(new Mission{ m_Name = "Mission 63", m_Goal = 80, m_Cost = 5100, m_MissionType = MissionType.DuckObstacle },
                       new Mission{ m_Name = "Mission 64", m_Goal = 8000, m_Cost = 5100, m_MissionType = MissionType.SpendCoins },
                       new Mission{ m_Name = "Mission 65", m_Goal = 15, m_Cost = 5100, m_MissionType = MissionType.PowerupInvincibility }),

        // -- Cost Level 23
        new MissionSet(new Mission{ m_Name = "Mission 66", m_Goal = 8, m_Cost = 5300, m_MissionType = MissionType.Boost },
                       new Mission{ m_Name = "Mission 67", m_Goal = 500, m_Cost = 5300, m_MissionType = MissionType.HitChavs },
                       new Mission{ m_Name = "Mission 68", m_Goal = 15, m_Cost = 5300, m_MissionType = MissionType.PowerupSprint }),

        // -- Cost Level 24
        new MissionSet(new Mission{ m_Name = "Mission 69", m_Goal = 100, m_Cost = 5500, m_MissionType = MissionType.DoubleJumps },
                       new Mission{ m_Name = "Mission 70", m_Goal = 150, m_Cost = 5500, m_MissionType = MissionType.Slides },
                       new Mission{ m_Name = "Mission 71", m_Goal = 4, m_Cost = 5500, m_MissionType = MissionType.CompleteDailyTask }),

        // -- Cost Level 25
        new MissionSet(new Mission{ m_Name = "Mission 72", m_Goal = 15000, m_Cost = 5700 },
                       new Mission{ m_Name = "Mission 73", m_Goal = 20000000, m_Cost = 5700, m_MissionType = MissionType.GainPoints },
                       new Mission{ m_Name = "Mission 74", m_Goal = 250, m_Cost = 5700, m_MissionType = MissionType.MissChavs }),

        // -- Cost Level 26
        new MissionSet(new Mission{ m_Name = "Mission 75", m_Goal = 100, m_Cost = 5900, m_MissionType = MissionType.JumpObstacle },
                       new Mission{ m_Name = "Mission 76", m_Goal = 10000, m_Cost = 5900, m_MissionType = MissionType.SpendCoins },
                       new Mission{ m_Name = "Mission 77", m_Goal = 80, m_Cost = 5900, m_MissionType = MissionType.Powerups }),

        // -- Cost Level 27
        new MissionSet(new Mission{ m_Name = "Mission 78", m_Goal = 30000, m_Cost = 6000, m_MissionType = MissionType.RunDistanceAsOtherCharacter },
                       new Mission{ m_Name = "Mission 79", m_Goal = 50, m_Cost = 6000, m_MissionType = MissionType.DoubleJumps, m_OneRun = true },
                       new Mission{ m_Name = "Mission 80", m_Goal = 20, m_Cost = 6000, m_MissionType = MissionType.PlayGame }),

        // -- Cost Level 28
        new MissionSet(new Mission{ m_Name = "Mission 81", m_Goal = 150, m_Cost = 6500, m_MissionType = MissionType.Jumps },
                       new Mission{ m_Name = "Mission 82", m_Goal = 10, m_Cost = 6500, m_MissionType = MissionType.Resurrections },
                       new Mission{ m_Name = "Mission 83", m_Goal = 4, m_Cost = 6500, m_MissionType = MissionType.ResurrectionsWithoutUse }),

        // -- Cost Level 29
        new MissionSet(new Mission{ m_Name = "Mission 84", m_Goal = 100000, m_Cost = 7000 },
                       new Mission{ m_Name = "Mission 85", m_Goal = 1000, m_Cost = 7000, m_MissionType = MissionType.HitChavs },
                       new Mission{ m_Name = "Mission 86", m_Goal = 50000000, m_Cost = 7000, m_MissionType = MissionType.GainPoints }),

        // -- Cost Level 30
        new MissionSet(new Mission{ m_Name = "Mission 87", m_Goal = 1000000, m_Cost = 8000, m_MissionType = MissionType.GainPointsInSingleRun },
                       new Mission{ m_Name = "Mission 88", m_Goal = 100, m_Cost = 8000, m_MissionType = MissionType.Jumps },
                       new Mission{ m_Name = "Mission 89", m_Goal = 20, m_Cost = 8000, m_MissionType = MissionType.PowerupMagnet }),

        // -- Cost Level 31
        new MissionSet(new Mission{ m_Name = "Mission 90", m_Goal = 600, m_Cost = 9000, m_MissionType = MissionType.HitChavs },
                       new Mission{ m_Name = "Mission 91", m_Goal = 120, m_Cost = 9000, m_MissionType = MissionType.Slides },
                       new Mission{ m_Name = "Mission 92", m_Goal = 50000, m_Cost = 9000, m_MissionType = MissionType.RunDistance }),

        // -- Cost Level 32
        new MissionSet(new Mission{ m_Name = "Mission 93", m_Goal = 1000, m_Cost = 10000, m_MissionType = MissionType.PickupWithMagnet },
                       new Mission{ m_Name = "Mission 94", m_Goal = 15000, m_Cost = 10000, m_MissionType = MissionType.SpendCoins },
                       new Mission{ m_Name = "Mission 95", m_Goal = 20, m_Cost = 10000, m_MissionType = MissionType.PowerupInvincibility }),

        // -- Cost Level 33
        new MissionSet(new Mission{ m_Name = "Mission 96", m_Goal = 8, m_Cost = 10200, m_MissionType = MissionType.Boost},
                       new Mission{ m_Name = "Mission 97", m_Goal = 500, m_Cost = 10200, m_MissionType = MissionType.MissChavs },
                       new Mission{ m_Name = "Mission 98", m_Goal = 120, m_Cost = 10200, m_MissionType = MissionType.JumpObstacle }),

        // -- Cost Level 34
        new MissionSet(new Mission{ m_Name = "Mission 99", m_Goal = 100, m_Cost = 10400, m_MissionType = MissionType.DoubleJumps },
                       new Mission{ m_Name = "Mission 100", m_Goal = 20000000, m_Cost = 10400, m_MissionType = MissionType.GainPoints },
                       new Mission{ m_Name = "Mission 101", m_Goal = 7, m_Cost = 10400, m_MissionType= MissionType.CompleteDailyTask }),

        // -- Cost Level 35
        new MissionSet(new Mission{ m_Name = "Mission 102", m_Goal = 20000, m_Cost = 11000 },
                       new Mission{ m_Name = "Mission 103", m_Goal = 20, m_Cost = 11000, m_MissionType = MissionType.PowerupSprint },
                       new Mission{ m_Name = "Mission 104", m_Goal = 40, m_Cost = 11000, m_MissionType = MissionType.Powerups }),

        // -- Cost Level 36
        new MissionSet(new Mission{ m_Name = "Mission 105", m_Goal = 20, m_Cost = 12000, m_MissionType = MissionType.PowerupSlowTime },
                       new Mission{ m_Name = "Mission 106", m_Goal = 30000, m_Cost = 12000, m_MissionType = MissionType.SpendCoins },
                       new Mission{ m_Name = "Mission 107", m_Goal = 80, m_Cost = 12000, m_MissionType = MissionType.Powerups }),

        // -- Cost Level 37
        new MissionSet(new Mission{ m_Name = "Mission 108", m_Goal = 5000000, m_Cost = 13000, m_MissionType = MissionType.GainPointsInSingleRun },
                       new Mission{ m_Name = "Mission 109", m_Goal = 20, m_Cost = 13000, m_MissionType = MissionType.Die },
                       new Mission{ m_Name = "Mission 110", m_Goal = 1000000, m_Cost = 13000 }),

        // -- Cost Level 38
        new MissionSet(new Mission{ m_Name = "Mission 111", m_Goal = 150, m_Cost = 16000, m_MissionType = MissionType.JumpObstacle },
                       new Mission{ m_Name = "Mission 112", m_Goal = 150, m_Cost = 16000, m_MissionType = MissionType.Slides },
                       new Mission{ m_Name = "Mission 113", m_Goal = 50, m_Cost = 16000, m_MissionType = MissionType.PlayGame }),

        // -- Cost Level 39
        new MissionSet(new Mission{ m_Name = "Mission 114", m_Goal = 2000000, m_Cost = 25000 },
                       new Mission{ m_Name = "Mission 115", m_Goal = 200, m_Cost = 25000, m_MissionType = MissionType.HitChavs },
                       new Mission{ m_Name = "Mission 116", m_Goal = 100000000, m_Cost = 25000, m_MissionType = MissionType.GainPoints }),
    };

#region general
    /// <summary>
    /// Registers the new instance so the bulk save, load and reset loops reach it. Any Mission
    /// created outside the table is registered the same way.
    /// </summary>
    public Mission()
    {
        m_MissionList.Add(this);
    }

    /// <summary>
    /// Saves each registered mission; Save skips missions whose dirty flag is clear.
    /// </summary>
    public static void SaveAll()
    {
        foreach (Mission mission in m_MissionList)
        {
            mission.Save();
        }
    }

    /// <summary>
    /// Reads stored progress into every mission, then recomputes the current set. That order
    /// matters, because set completion is judged from the progress just loaded.
    /// </summary>
    public static void LoadAll()
    {
        foreach(Mission mission in m_MissionList)
        {
            mission.Load();
        }

        UpdateCurrentMissionSet();
    }

    /// <summary>
    /// Run between runs. It zeroes one-run missions that have not reached their goal, while
    /// finished ones keep progress equal to their goal. Example: Mission 14 (30 jumps in one run)
    /// at 22 drops to 0, but at 30 it stays. The zeroed value is not marked dirty here.
    /// </summary>
    public static void ResetOneRunMissions()
    {
        foreach (Mission mission in m_MissionList)
        {
            if (mission.m_OneRun && mission.m_Progress < mission.m_Goal)
            {
                mission.m_Progress = 0;
            }
        }
    }

    /// <summary>
    /// Chooses the current set as the first incomplete set in array order. Completed sets met
    /// before it are deactivated. If the chosen index differs from the stored one, a set-complete
    /// notification and analytics event fire for the previously stored index.
    /// </summary>
    public static void UpdateCurrentMissionSet()
    {
        // Starts from the stored index, so the comparison below can detect that the player has
        // moved on to a later set.
        CurrentMissionIndex = PlayerData.GetIntSecure("CurrentMissionIndex");
        for (int ii = 0; ii < MissionSets.Length; ii++)
        {
            // Stops at the first set that is not complete. Sets after it are neither activated nor
            // deactivated here.
            if ( MissionSets[ii].IsComplete() == false)
            {
                // Example: stored index 2, sets 0 to 2 complete and set 3 not. Then ii is 3, the
                // event reports "Set 2", and the new-mission tag is raised. When the index is
                // unchanged, nothing fires.
                if (CurrentMissionIndex != ii)
                {
                    NMenuManager.Manager.SendNotification("Mission Complete", "Set Complete", "mission-icon");

                    GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_MISSIONS, "Set Completed", "Set " + CurrentMissionIndex);

                    // We have to show it for set changes / current mission set complete, since we don't also display missions on complete at the moment
                    PlayerData.ShowingNewMissionTag = true;
                }

                // Stores the new index before activating the set, so a later call starts from it.
                CurrentMissionIndex = ii;
                PlayerData.SetIntSecure("CurrentMissionIndex", CurrentMissionIndex);
                MissionSets[ii].Activate();
                AVDebug.Log("Activating mission set: " + ii);
                return;
            }
            else
            {
                MissionSets[ii].Deactivate();
            }
        }

        // Every set is complete. The index is moved past the end and is not stored, which makes
        // HasCompletedGoal and AddProgressToMissions ignore all events.
        CurrentMissionIndex = MissionSets.Length;
        // The replay prompt appears only while the main menu panel is hidden.
        if (NMenuManager.Manager.GetMainMenu().Panel.activeSelf == false)
        {
            // On YES, the last ten sets are replayed. A NO leaves the index past the end for this
            // session.
            AVMsgBox.Show("Completed All Missions", "Would You Like to Complete Last 10 Again?", AVMsgBoxType.YES_NO,
                    (response) =>
                    {
                        if (response == AVMsgBoxResponse.YES)
                        {
                            // With 39 sets this is 29, the start of the last ten. Because sets 0
                            // to 28 stay complete, the next UpdateCurrentMissionSet finds set 29
                            // first and matches the stored index, so no set-complete notification
                            // fires.
                            CurrentMissionIndex = MissionSets.Length - 10;
                            PlayerData.SetIntSecure("CurrentMissionIndex", CurrentMissionIndex);

                            // Resets all three missions of each replayed set. ResetMission also
                            // marks them Active and dirty, so the next SaveAll stores their zeroed
                            // progress.
                            for (int ii = CurrentMissionIndex; ii < MissionSets.Length; ii++)
                            {
                                MissionSets[ii].MissionA.ResetMission();
                                MissionSets[ii].MissionB.ResetMission();
                                MissionSets[ii].MissionC.ResetMission();

                                // Only the first replayed set is activated here; later ones are
                                // reached through UpdateCurrentMissionSet as each set completes.
                                if (ii == CurrentMissionIndex)
                                {
                                    MissionSets[ii].Activate();
                                }
                            }
                        }
                    });
        }
    }

    public string Name
    {
        get
        {
            return m_Name;
        }
    }

    public string Description
    {
        get
        {
            return m_Description;
        }
    }

    /// <summary>
    /// Zeroes progress and re-enables the mission. Because it marks the mission dirty, SaveAll
    /// writes the zero.
    /// </summary>
    public void ResetMission()
    {
        m_Progress = 0;
        m_IsDirty = true;
        Active = true;
    }

    /// <summary>
    /// Progress is in the mission type's own units, such as meters, points or counts.
    /// </summary>
    public float Progress
    {
        get
        {
            return m_Progress;
        }

        // Any assigned value is accepted, not only increases, as long as the mission is active and
        // not yet at its goal. Once progress reaches the goal, later writes are ignored until
        // ResetMission.
        set
        {
            if (Active && m_Progress < m_Goal)
            {
                m_IsDirty = true;
                m_Progress = value;
                // Completion path. Example: goal 20 jumps, progress 18, then += 5 assigns 23; this
                // is clamped to 20, and the notification and analytics fire once.
                if (m_Progress >= m_Goal)
                {
                    m_Progress = m_Goal;

                    // The notification text comes from the mission's type and goal, not from
                    // m_Description.
                    NMenuManager.Manager.SendNotification("Mission Complete", GenerateDescriptionFromMission(this), "mission-icon");

                    Flurry.TrackEvent("MissionComplete", Name, "Name");

                    GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_MISSIONS, "Mission Complete", Name);

                    // Checked with the index as it stands before UpdateCurrentMissionSet may
                    // advance it, so the request carries the set that was just finished.
                    if (MissionSets[CurrentMissionIndex].IsComplete() == true)
                    {
                        Facebook.RequestMissionSetComplete(CurrentMissionIndex);
                    }

                    // Moves on to the next set if this completion finished the current one. It
                    // also reruns the set-complete notification logic against the stored index.
                    UpdateCurrentMissionSet();
                    AVDebug.Log("Mission was completed! " + ToJson());
                }
            }
        }
    }

    /// <summary>
    /// Builds a flat JSON-style object by string concatenation in which every value, including
    /// Active, Progress and Goal, is written as a quoted string. Its only use in this class is the
    /// completion log line.
    /// </summary>
    public string ToJson()
    {
        return "{" + JsonKeyValue("Name", Name) + "," + JsonKeyValue("Active", Active.ToString()) + "," + JsonKeyValue("Progress", m_Progress.ToString()) + "," + JsonKeyValue("Goal", m_Goal.ToString()) + "}";
    }

    private string JsonKeyValue(string key, string val)
    {
        return "\"" + key + "\":\"" + val +"\"";
    }

    public float Goal
    {
        get
        {
            return m_Goal;
        }
    }

    /// <summary>
    /// Replaces the goal without touching progress, so progress already above the new goal stays
    /// until the setter next runs.
    /// </summary>
    public void SetGoal(int goalValue)
    {
        m_Goal = goalValue;
    }

    public int Cost
    {
        get
        {
            return m_Cost;
        }
    }
#endregion general

    /// <summary>
    /// Writes only when dirty and clears the flag first. Progress is stored as an int, so fractions
    /// are truncated: 1234.7 meters is stored as 1234.
    /// </summary>
    private void Save()
    {
        if (m_IsDirty == true)
        {
            m_IsDirty = false;
            PlayerData.SetIntSecure("M" + m_Name, (int)m_Progress);
        }
    }

    /// <summary>
    /// Overwrites progress from storage without changing Active or the dirty flag, so a load alone
    /// triggers no save.
    /// </summary>
    private void Load()
    {
        m_Progress = PlayerData.GetIntSecure("M" + m_Name);
    }

    /// <summary>
    /// Builds the player-facing text from the mission's type and goal, then adds " in one run." for
    /// one-run missions or "." otherwise. Example: Mission 14 (Jumps, goal 30, one run) yields
    /// "Jump 30  times in one run."
    /// </summary>
    public static string GenerateDescriptionFromMission(Mission mission)
    {
        string description = string.Empty;

        switch (mission.m_MissionType)
        {
            case MissionType.CollectCoins:
                // "N0" drops decimals and adds culture-dependent group separators; for example,
                // 250000 prints as "250,000" under an English culture.
                description = "Collect " + mission.m_Goal.ToString("N0") + "  coins";
                break;
            case MissionType.RunDistance:
                description = "Run " + mission.m_Goal.ToString("N0") + "  meters";
                break;
            case MissionType.GainPoints:
                description = "Score " + mission.m_Goal.ToString("N0") + "  points";
                break;
            case MissionType.GainPointsInSingleRun:
                description = "Score " + mission.m_Goal.ToString("N0") + "  points in one run";
                break;
            case MissionType.Jumps:
                // Goals of 1 and 2 get "once" and "twice" wording; other goals print the number.
                if (mission.m_Goal == 1)
                {
                    description = "Jump once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Jump twice";
                }
                else
                {
                    description = "Jump " + mission.m_Goal.ToString("N0") + "  times";
                }
                break;
            case MissionType.DoubleJumps:
                if (mission.m_Goal == 1)
                {
                    description = "Double Jump once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Double Jump twice";
                }
                else
                {
                    description = "Double Jump " + mission.m_Goal.ToString("N0") + "  times";
                }
                break;
            case MissionType.HitChavs:
                description = "Hit " + mission.m_Goal.ToString("N0") + "  punks";
                break;
            case MissionType.Resurrections:
                if (mission.m_Goal == 1)
                {
                    description = "Use Resurrection once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Use Resurrection twice";
                }
                else
                {
                    description = "Use " + mission.m_Goal.ToString("N0") + "  Resurrections";
                }
                break;
            case MissionType.ResurrectionsWithoutUse:
                if (mission.m_Goal == 1)
                {
                    description = "Use Resurrection once without dying";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Use Resurrection twice without dying";
                }
                else
                {
                    description = "Use " + mission.m_Goal.ToString("N0") + "  Resurrections without dying";
                }
                break;
            case MissionType.Slides:
                if (mission.m_Goal == 1)
                {
                    description = "Slide once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Slide twice";
                }
                else
                {
                    description = "Slide " + mission.m_Goal.ToString("N0") + "  times";
                }
                break;
            case MissionType.SpendCoins:
                description = "Spend " + mission.m_Goal.ToString("N0") + "  coins";
                break;
            case MissionType.Powerups:
                description = "Collect " + mission.m_Goal.ToString("N0") + "  Powerups";
                break;
            case MissionType.PowerupSlowTime:
                description = "Collect " + mission.m_Goal.ToString("N0") + "  Slow Time Powerups";
                break;
            case MissionType.PowerupSprint:
                description = "Collect " + mission.m_Goal.ToString("N0") + "  Sprints";
                break;
            case MissionType.PowerupCoinMultiplier:
                description = "Collect " + mission.m_Goal.ToString("N0") + "  Coin Multiplier Powerups";
                break;
            case MissionType.PowerupInvincibility:
                description = "Collect " + mission.m_Goal.ToString("N0") + "  Invincibility Powerups";
                break;
            case MissionType.PowerupMagnet:
                description = "Collect " + mission.m_Goal.ToString("N0") + "  Magnet Powerups";
                break;
            case MissionType.CompleteDailyTask:
                description = "Complete " + mission.m_Goal.ToString("N0") + "  Daily Tasks";
                break;
            case MissionType.RunDistanceAsOtherCharacter:
                description = "Run " + mission.m_Goal.ToString("N0") + "m in costume";
                break;
            case MissionType.MissChavs:
                description = "Miss " + mission.m_Goal.ToString("N0") + " punks";
                break;
            case MissionType.PlayGame:
                if (mission.m_Goal == 1)
                {
                    description = "Break out the asylum once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Break out the asylum twice";
                }
                else
                {
                    description = "Break out the asylum " + mission.m_Goal.ToString("N0") + " times";
                }
                break;
            case MissionType.JumpObstacle:
                description = "Jump over " + mission.m_Goal.ToString("N0") + " obstacles";
                break;
            case MissionType.DuckObstacle:
                description = "Slide under " + mission.m_Goal.ToString("N0") + " obstacles";
                break;
            case MissionType.Die:
                if (mission.m_Goal == 1)
                {
                    description = "Die once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Die twice";
                }
                else
                {
                    description = "Die " + mission.m_Goal.ToString("N0") + " times";
                }
                break;
            case MissionType.BeatFriend:
                description = "Beat " + mission.m_Goal.ToString("N0") + " friends' score(s)";
                break;
            case MissionType.Boost:
                if (mission.m_Goal == 1)
                {
                    description = "Use Boost once";
                }
                else if (mission.m_Goal == 2)
                {
                    description = "Use Boost twice";
                }
                else
                {
                    description = "Use Boost " + mission.m_Goal.ToString("N0") + " times";
                }
                break;

            case MissionType.PickupWithMagnet:
                description = "Collect " + mission.m_Goal.ToString("N0") + " coins with Magnet Powerup";
                break;
            // Types without a case fall back to the raw enum name and the unformatted goal.
            default:
                description = mission.m_MissionType + ": " + mission.m_Goal + " units";
                break;
        }

        return description + (mission.m_OneRun ? " in one run." : ".");
    }

    /// <summary>
    /// Reports whether a value reaches the goal of a mission of the given type in the current set.
    /// It compares the passed value, not the mission's stored progress, and changes nothing. It
    /// returns false once every set is complete.
    /// </summary>
    public static bool HasCompletedGoal(MissionType type, float progress)
    {
        if (CurrentMissionIndex < MissionSets.Length)
        {
            MissionSet set = MissionSets[CurrentMissionIndex];

            // The checks run A, then B, then C. The result is true as soon as any mission of that
            // type is met.
            if (set.MissionA.m_MissionType == type && progress >= set.MissionA.m_Goal)
            {
                return true;
            }
            else if (set.MissionB.m_MissionType == type && progress >= set.MissionB.m_Goal)
            {
                return true;
            }
            else if (set.MissionC.m_MissionType == type && progress >= set.MissionC.m_Goal)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds the amount to every mission in the current set whose type matches, so two missions of
    /// one type both advance. Each addition goes through the Progress setter, so inactive or
    /// finished missions ignore it.
    /// </summary>
    public static void AddProgressToMissions(MissionType type, float progress)
    {
        if (CurrentMissionIndex < MissionSets.Length)
        {
            // The set is captured once. If MissionA's completion advances CurrentMissionIndex,
            // MissionB and MissionC of this same set still receive the amount, not the next set's
            // missions.
            MissionSet set = MissionSets[CurrentMissionIndex];

            if (set.MissionA.m_MissionType == type)
            {
                set.MissionA.Progress += progress;
            }
            if (set.MissionB.m_MissionType == type)
            {
                set.MissionB.Progress += progress;
            }
            if (set.MissionC.m_MissionType == type)
            {
                set.MissionC.Progress += progress;
            }
        }
    }
}

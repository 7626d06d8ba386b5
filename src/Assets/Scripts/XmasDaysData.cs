/*
 * Tracks a twelve-day counter that can advance at most once per calendar day. LoadData must run
 * first to restore the count and the last timestamp. CheckNumberOfDaysCompleted and PurchaseMade
 * change only the in-memory state, so callers must call SaveData to persist it. The count is
 * stored through the secure int pair; the timestamp is stored as text under a scrambled key.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class XmasDaysData
{
    // Will not exceed 12.
    private static int m_NumberOfDaysCompleted = 0;
    private static System.DateTime m_CurrentTimeStamp;

    public static void SaveData()
    {
        // Capped at 12 on write, even if the in-memory count was raised past it.
        PlayerData.SetIntSecure("XmasDaysCompleted", Mathf.Min(12, m_NumberOfDaysCompleted));

        // Unsecure because not accessed from anywhere else.
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip("XmasTimeStamp"), m_CurrentTimeStamp.ToString());
        PlayerPrefs.Save();
    }

    public static void LoadData()
    {
        m_NumberOfDaysCompleted = PlayerData.GetIntSecure("XmasDaysCompleted");
        string timeStampString = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip("XmasTimeStamp"), string.Empty);
        
        if (timeStampString != string.Empty)
        {
            m_CurrentTimeStamp = System.DateTime.Parse(timeStampString);
        }
        else
        {
            // With no saved stamp, MinValue makes the first check count a day right away. The
            // defaults are then written to disk.
            m_CurrentTimeStamp = System.DateTime.MinValue;
            SaveData();
        }
    }

    public static bool CheckNumberOfDaysCompleted()
    {
        if (m_NumberOfDaysCompleted < 12)
        {
            // Advances only on a later date. If the last stamp is the 3rd, a check on the 4th at
            // any hour increments the count; a second check on the 4th returns false. Only the
            // date is stored, so the time of day plays no part.
            if (DateTime.Now.Date > m_CurrentTimeStamp.Date)
            {
                ++m_NumberOfDaysCompleted;
                m_CurrentTimeStamp = DateTime.Now.Date;

                return true;
            }
        }

        return false;
    }

    public static int NumberDaysCompleted { get { return m_NumberOfDaysCompleted; } }

    public static void PurchaseMade()
    {
        // Completes all 12 days at once. SaveData must still be called to persist this.
        m_NumberOfDaysCompleted = 12;
        Flurry.TrackEvent("PurchaseMade (12 Days Xmas)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }
}

/*
 * Tracks a seven-day daily counter in static state. CheckNumberOfDaysCompleted advances it by one
 * at most once per calendar day and returns true when it does, and PurchaseMade jumps it to 7.
 * SaveData stores the capped count through PlayerData's secure int, along with the day stamp under
 * a scrambled key. Changes persist only once SaveData runs. LoadData restores both and, when no
 * stamp is saved, uses DateTime.MinValue so the first check always counts.
 */
using System;
using UnityEngine;

public class CupidDaysData
{

    private static int m_NumberOfDaysCompleted = 0;
    private static DateTime m_CurrentTimeStamp;

    public CupidDaysData()
    {

    }

    public static void SaveData()
    {
        PlayerData.SetIntSecure("CupidDaysCompleted", Mathf.Min(7, m_NumberOfDaysCompleted));
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip("CupidTimeStamp"), m_CurrentTimeStamp.ToString());
        PlayerPrefs.Save();
    }

    public static void LoadData()
    {
        m_NumberOfDaysCompleted = PlayerData.GetIntSecure("CupidDaysCompleted");
        string cupidPropertyAsString = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip("CupidTimeStamp"), string.Empty);
        if (cupidPropertyAsString != string.Empty)
        {
            m_CurrentTimeStamp = DateTime.Parse(cupidPropertyAsString);
        }
        else
        {
            m_CurrentTimeStamp = DateTime.MinValue;
            SaveData();
        }
    }

    public static bool CheckNumberOfDaysCompleted()
    {
        if (m_NumberOfDaysCompleted < 7)
        {
            // Only dates are compared, so two checks on the same day count once. A clock set back
            // stops progress until the saved day has passed.
            if (DateTime.Now.Date > m_CurrentTimeStamp.Date)
            {
                m_NumberOfDaysCompleted++;
                m_CurrentTimeStamp = DateTime.Now.Date;
                return true;
            }
        }
        return false;
    }

    public static int NumberDaysCompleted
    {
        get
        {
            return m_NumberOfDaysCompleted;
        }
    }
    public static void PurchaseMade()
    {
        m_NumberOfDaysCompleted = 7;
        Flurry.TrackEvent("PurchaseMade (7 Days Love)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }
}

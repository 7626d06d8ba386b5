/*
 * Keeps a seven-day daily counter for an Easter promotion. A check advances it once per calendar
 * day up to 7 and returns true when it does, and a purchase jumps it to 7. SaveData writes the
 * capped count through PlayerData's secure int and the day stamp under a scrambled key. LoadData
 * restores both and starts from DateTime.MinValue when no stamp is saved, so the first check
 * counts.
 */
using System;
using UnityEngine;

public class EasterBunnyDaysData
{

    private static int m_NumberOfDaysCompleted = 0;
    /// <summary>
    /// Public, unlike the count, so other code can read or overwrite the last counted day directly.
    /// A new value takes effect at the next check and persists only through SaveData.
    /// </summary>
    public static DateTime m_CurrentTimeStamp;

    public EasterBunnyDaysData()
    {

    }

    public static void SaveData()
    {
        PlayerData.SetIntSecure("EasterBunnyDaysCompleted", Mathf.Min(7, m_NumberOfDaysCompleted));
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip("EasterTimeStamp"), m_CurrentTimeStamp.ToString());
        PlayerPrefs.Save();
    }

    public static void LoadData()
    {
        m_NumberOfDaysCompleted = PlayerData.GetIntSecure("EasterBunnyDaysCompleted");
        string easterPropertyAsString = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip("EasterTimeStamp"), string.Empty);
        if (easterPropertyAsString != string.Empty)
        {
            m_CurrentTimeStamp = DateTime.Parse(easterPropertyAsString);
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
        Flurry.TrackEvent("PurchaseMade (7 Days Easter)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }
}

/*
 * Runs a daily-visit counter for a named promotion, capped at dayAmount, with PlayerPrefs keys
 * derived from promoName. LoadData restores the count and the last counted day, and
 * CheckNumberOfDaysCompleted advances the count at most once per calendar day. The check also
 * records when the promotion started and, on the last day, logs to Google Analytics how many whole
 * days the run took. Changes persist only through SaveData.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Works like the Cupid days data, but the promotion name and the number of days can be set per promotion.
/// </summary>
public class DayPromoData : MonoBehaviour
{

    /// <summary>
    /// Count and stamp are static, so every DayPromoData instance shares them, even though each
    /// instance builds its own keys from promoName.
    /// </summary>
    private static int m_NumberOfDaysCompleted = 0;
    private static DateTime m_CurrentTimeStamp;
    
    public string promoName = "Football";    //set a different unique name for each promotion but make sure they match
    public int dayAmount = 7;    //set the total number of days the promo will be on for

    public void SaveData()
    {
        PlayerData.SetIntSecure(promoName + "DaysCompleted", Mathf.Min(dayAmount, m_NumberOfDaysCompleted));
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip(promoName + "TimeStamp"), m_CurrentTimeStamp.ToString());
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        m_NumberOfDaysCompleted = PlayerData.GetIntSecure(promoName + "DaysCompleted");
        string promoPropertyAsString = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip(promoName + "TimeStamp"), string.Empty);
        if (promoPropertyAsString != string.Empty)
        {
            m_CurrentTimeStamp = DateTime.Parse(promoPropertyAsString);
        }
        else
        {
            m_CurrentTimeStamp = DateTime.MinValue;
            SaveData();
        }
    }

    public bool CheckNumberOfDaysCompleted()
    {
        if (m_NumberOfDaysCompleted < dayAmount)
        {
            // Fires on each check made while the count is dayAmount - 1, for example 6 when
            // dayAmount is 7. Elapsed time is Now.Date minus the stored start, truncated to whole
            // days, so a start at 18:00 three dates earlier logs 2.
            if (m_NumberOfDaysCompleted == dayAmount - 1 && PlayerPrefs.HasKey("AnalyticsStart" + promoName))
            {
                DateTime startTime = DateTime.Parse(PlayerPrefs.GetString("AnalyticsStart" + promoName), CultureInfo.InvariantCulture);
                TimeSpan timeTotal = DateTime.Now.Date.Subtract(startTime);
                GoogleAnalytics.Instance.LogEvent("7DayPromo", "Day Amount", "", (long)timeTotal.TotalDays);
            }

            // While the count is still zero, each check rewrites the start with the full current
            // time in invariant format, which the parse above reads back.
            if (m_NumberOfDaysCompleted <= 0)
            {
                PlayerPrefs.SetString("AnalyticsStart" + promoName, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }

            if (DateTime.Now.Date > m_CurrentTimeStamp.Date)
            {
                m_NumberOfDaysCompleted++;
                m_CurrentTimeStamp = DateTime.Now.Date;
                return true;
            }
        }
        return false;
    }

    public int NumberDaysCompleted
    {
        get
        {
            return m_NumberOfDaysCompleted;
        }
    }
    public void PurchaseMade()
    {
        m_NumberOfDaysCompleted = dayAmount;
        Flurry.TrackEvent("PurchaseMade (" + promoName + " Promo)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
    }
}

/*
 * Counts down the starter pack offer from an end time stored in PlayerPrefs and reports it through
 * GameEventManager events. StartUpdateTimer must arm the countdown first; after that, each
 * TimerUpdate call sends the remaining time, until expiry sends the completion event once and
 * disarms it.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;


//....................OFFER MANAGER CLASS STARTS.................................//
public class RYStarterPackLocalManager : IDisposable
{
    static RYStarterPackLocalManager m_manger = null;

    public static RYStarterPackLocalManager SharedInstance()
    {
        if (m_manger == null)
        {
            m_manger = new RYStarterPackLocalManager();
        }
        return m_manger;
    }

    DateTime endDate;
    TimeSpan remainingDays;
    bool updateOfferPackTimer;

    /// <summary>
    /// Does nothing while a countdown is running. The stored value must be a long written in
    /// DateTime.ToBinary form, and an end time already past leaves the timer unarmed.
    /// </summary>
    public void StartUpdateTimer()
    {
        if (!updateOfferPackTimer)
        {
            long endTime = Convert.ToInt64(PlayerPrefs.GetString("starterpack_end_time"));
            endDate = System.DateTime.FromBinary(endTime);
            remainingDays = endDate.Subtract(System.DateTime.Now);
            if (remainingDays.TotalSeconds > 0)
            {
                updateOfferPackTimer = true;
            }
        }
    }


    public void TimerUpdate()
    {
        if (updateOfferPackTimer)
        {
            remainingDays = endDate.Subtract(System.DateTime.Now);
            if (remainingDays.TotalSeconds > 0)
            {
                GameEventManager.Instance.onEventUpdateLocalStarterPackTimer(RYUtilities.timeDisplay(remainingDays));
            }
            else
            {
                // The flag is cleared after the event, so StartUpdateTimer can arm a new
                // countdown.
                GameEventManager.Instance.onEventCompleateLocalStarterPackTimer();

                updateOfferPackTimer = false;

            }
        }
    }

    public void Dispose()
    {

    }

}
//....................OFFER MANAGER CLASS ENDS.................................//

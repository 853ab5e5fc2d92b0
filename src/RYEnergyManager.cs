using UnityEngine;
using System;

/// <summary>
/// Keeps the heart count in memory and writes it to PlayerPrefs under "currentEnergy" after each
/// change. On start it credits the hearts earned while the game was closed, using the timestamp
/// that ApplicationQuit saved.
/// </summary>
public class RYEnergyManager
{
    private int currentEnergy;
    private int initialTotalSeconds;
    private DateTime currentDate;

    private DateTime prevDate;
    private bool isEnergyFull;
    private int secondDiff;

    public RYEnergyManager()
    {

    }

    /// <summary>
    /// remainingTime is the seconds left on the current heart's countdown. Example with a 10-minute
    /// refill (600 s), remainingTime 120 and 1500 s elapsed: totalSec becomes 1380, that countdown
    /// gives 1 heart, rem = 1380 / 600 = 2, so 3 hearts are added. If the count is still below max,
    /// the next heart is due in 600 - (1380 - 1200) = 420 seconds.
    /// </summary>
    public void StartEnergyManager(int remainingTime)
    {
        // Reset first so the getter returns 0 when energy is already full or no count is saved.
        initialTotalSeconds = 0;
        if (PlayerPrefs.HasKey("currentEnergy"))
        {
            currentEnergy = Convert.ToInt32(PlayerPrefs.GetInt("currentEnergy"));
            if (currentEnergy < RYConfigManager.SharedInstance().getMaxHeartsCount())
            {
                int heartsIncremented;
                // Relies on the timestamp stored under "sysString" by ApplicationQuit.
                // Convert.ToInt32 rounds the fractional seconds to a whole number.
                int totalSec = Convert.ToInt32(GetTotalSecDiff());
                if (totalSec >= remainingTime)
                {
                    totalSec -= remainingTime;
                    heartsIncremented = 1;
                    int rem = totalSec / (RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * 60);
                    heartsIncremented += rem;
                    currentEnergy += heartsIncremented;

                    if (currentEnergy < RYConfigManager.SharedInstance().getMaxHeartsCount())
                    {
                        initialTotalSeconds = (RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * 60) - (totalSec - rem * (RYConfigManager.SharedInstance().getRefillMinutesForEachHeart() * 60));
                        isEnergyFull = false;
                    }
                    else
                    {
                        // Excess hearts are dropped at max, and the refill timer stops because
                        // nothing is left to earn.
                        currentEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
                        isEnergyFull = true;
                        RYEnergyController.SharedInstance().StopTimer();
                    }
                    PlayerPrefs.SetInt("currentEnergy", currentEnergy);
                }
                else
                {
                    // Less time passed than the countdown needed, so no heart is earned and the
                    // countdown resumes with the rest: 120 s left and 50 s elapsed gives 70.
                    initialTotalSeconds = remainingTime - totalSec;
                    isEnergyFull = false;
                }
            }
        }
        else
        {
            // With no saved count, the player starts full.
            currentEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount(); ;
            PlayerPrefs.SetInt("currentEnergy", currentEnergy);
            isEnergyFull = true;
            RYEnergyController.SharedInstance().StopTimer();
        }
    }

    /// <summary>
    /// Returns minutes, while the countdown values here are in seconds.
    /// </summary>
    public int GetRequiredTimeForEarnEnergy()
    {
        return RYConfigManager.SharedInstance().getRefillMinutesForEachHeart();
    }

    public int GetInitialTotalSeconds()
    {
        return initialTotalSeconds;
    }

    public int GetCurrentEnergy()
    {
        return currentEnergy;
    }

    public int GetRequiredMinEnergy()
    {
        return RYGridConfigManger.Instance().getRequiredEnergyCount();
    }

    /// <summary>
    /// Subtracts the grid's required count. A negative result is floored at 0 and saved.
    /// </summary>
    public void ReduceEnergy()
    {
        currentEnergy -= RYGridConfigManger.Instance().getRequiredEnergyCount();
        if (currentEnergy >= RYConfigManager.SharedInstance().getMaxHeartsCount())
        {
            isEnergyFull = true;
        }
        else if (currentEnergy >= 0)
        {
            isEnergyFull = false;
        }
        else
        {
            currentEnergy = 0;
            isEnergyFull = false;
        }
        PlayerPrefs.SetInt("currentEnergy", currentEnergy);
    }

    /// <summary>
    /// Adds one heart capped at max, saves it, then raises the event with the number of hearts
    /// still missing.
    /// </summary>
    public void IncreaseEnergy()
    {
        currentEnergy += 1;
        if (currentEnergy >= RYConfigManager.SharedInstance().getMaxHeartsCount())
        {
            currentEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
            isEnergyFull = true;
        }
        else
        {
            isEnergyFull = false;
        }
        PlayerPrefs.SetInt("currentEnergy", currentEnergy);

        GameEventManager.Instance.OnEventIncreaseEnergy(GetRemainingEnergyToBeFull());
    }

    /// <summary>
    /// Adds count without capping, so energy can go above max and GetRemainingEnergyToBeFull can
    /// then return a negative number.
    /// </summary>
    public void CreditEnergy(int count)
    {
        currentEnergy += count;
        if (currentEnergy >= RYConfigManager.SharedInstance().getMaxHeartsCount())
        {
            isEnergyFull = true;
        }
        else
        {
            isEnergyFull = false;
        }
        PlayerPrefs.SetInt("currentEnergy", currentEnergy);
        GameEventManager.Instance.OnEventIncreaseEnergy(GetRemainingEnergyToBeFull());
    }

    public int GetRemainingEnergyToBeFull()
    {
        int remainingEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount() - currentEnergy;
        return remainingEnergy;
    }

    /// <summary>
    /// Only raises the count, so a count above max is kept as it is.
    /// </summary>
    public void SetFullCurrentEnergy()
    {
        if (currentEnergy < RYConfigManager.SharedInstance().getMaxHeartsCount())
        {
            currentEnergy = RYConfigManager.SharedInstance().getMaxHeartsCount();
        }
        PlayerPrefs.SetInt("currentEnergy", currentEnergy);
        isEnergyFull = true;
    }

    /// <summary>
    /// Recomputes the flag from the count on each call rather than returning the cached value.
    /// </summary>
    public bool IsEnergyFull()
    {
        if (currentEnergy >= RYConfigManager.SharedInstance().getMaxHeartsCount())
        {
            isEnergyFull = true;
        }
        else
        {
            isEnergyFull = false;
        }
        return isEnergyFull;
    }

    /// <summary>
    /// Subtracts the saved DateTime.ToBinary value from the current local time and returns elapsed
    /// seconds.
    /// </summary>
    private double GetTotalSecDiff()
    {
        currentDate = System.DateTime.Now;
        long tmp = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
        DateTime oldDate = DateTime.FromBinary(tmp);
        TimeSpan difference = currentDate.Subtract(oldDate);
        double totalSec = difference.TotalSeconds;
        return totalSec;
    }

    private int GetSecondDiff()
    {
        return secondDiff;
    }

    private void SetSecondDiff(int diff)
    {
        secondDiff = diff;
    }

    /// <summary>
    /// Saves the quit time and the count, which StartEnergyManager reads back on the next start.
    /// </summary>
    public void ApplicationQuit()
    {
        PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
        PlayerPrefs.SetInt("currentEnergy", currentEnergy);
    }
}

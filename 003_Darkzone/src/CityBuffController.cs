/*
 * Schedules one Unity Invoke timer per city buff (fake army, shield, anti-scout) on the current
 * home city, so that a Remove buff event is fired once that buff's expiry time has passed. Start
 * arms all three timers and subscribes to buff events. Add and AddDuration events re-arm the
 * matching timer from the city's updated expiry, and Remove events cancel it. Timers are
 * identified by method-name strings, so each Invoke and CancelInvoke string must keep matching its
 * Remove method's name.
 */
using System;
using MeltaTro.Data;
using UnityEngine;

public class CityBuffController : MonoBehaviour
{
	public void Start()
	{
		// Arms timers for buffs already active when the component starts; a buff whose Has check
		// is false gets no timer.
		InitFakeArmy();
		InitShield();
		InitAntiScout();

		PlayerEvents.Get().CityBuffEvent += OnCityBuffEvent;
	}

	void OnCityBuffEvent(System.Object sender, EventArgs e)
	{
		CityBuffEventArgs ev = (CityBuffEventArgs)e;
		// Both event types just re-read the expiry from the city, and each Init call cancels
		// first, so an extended duration replaces the old timer instead of adding a second one.
		if (ev.CityBuffEventType == CityBuffEventType.Add || ev.CityBuffEventType == CityBuffEventType.AddDuration)
		{
			if (ev.CityBuffType == CityBuffType.FakeArmy)
			{
				InitFakeArmy();
			}
			else if (ev.CityBuffType == CityBuffType.Shield)
			{
				InitShield();
			}
            else if (ev.CityBuffType == CityBuffType.AntiScout)
            {
                InitAntiScout();
            }
		}
		else if (ev.CityBuffEventType == CityBuffEventType.Remove)
		{
			// Cancels any pending expiry timer for the removed buff so its Remove method does not
			// run later for a buff that is already gone.
			if (ev.CityBuffType == CityBuffType.FakeArmy)
			{
				CancelInvoke("RemoveFakeArmy");
			}
			else if (ev.CityBuffType == CityBuffType.Shield)
			{
				CancelInvoke("RemoveShield");
			}
			else if (ev.CityBuffType == CityBuffType.AntiScout)
			{
				CancelInvoke("RemoveAntiScout");
			}
		}
	}

	public void InitShield()
	{
		City city = Player.GetCurrentHome();
		if (city.HasShield())
		{
			CancelInvoke("RemoveShield");
			// The delay is the stored expiry minus the current server time: an expiry of 1000 with
			// a server time of 940 gives a 60 second delay. Both values must be in seconds to
			// match Invoke's delay unit.
			Invoke("RemoveShield", city.TimeUntilShield - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds());
		}
	}

	public void RemoveShield()
	{
		City city = Player.GetCurrentHome();
		long shieldExpiration = city.TimeUntilShield;
		// Re-checks the expiry when the timer fires; if the expiry moved later in the meantime, no
		// event is fired and this method sets no new timer.
		if (shieldExpiration <= BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds())
		{
			PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(city, CityBuffType.Shield, CityBuffEventType.Remove));
		}
	}

    public void InitAntiScout()
    {
        City city = Player.GetCurrentHome();
        if (city.HasAntiScout())
        {
            CancelInvoke("RemoveAntiScout");
            Invoke("RemoveAntiScout", city.AntiScoutExpireTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds());
        }
    }

    public void RemoveAntiScout()
    {
        City city = Player.GetCurrentHome();
        long antiScoutExpiration = city.AntiScoutExpireTime;
        if (antiScoutExpiration <= BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds())
        {
            PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(city, CityBuffType.AntiScout, CityBuffEventType.Remove));
        }
    }

    public void InitFakeArmy()
    {
        City city = Player.GetCurrentHome();
        if (city.HasFakeArmy())
        {
            CancelInvoke("RemoveFakeArmy");
            Invoke("RemoveFakeArmy", city.FakeArmyExpireTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds());
        }
    }

    public void RemoveFakeArmy()
    {
        City city = Player.GetCurrentHome();
        long fakeArmyExpiration = city.FakeArmyExpireTime;
        if (fakeArmyExpiration <= BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds())
        {
            PlayerEvents.FireCityBuffEvent(new CityBuffEventArgs(city, CityBuffType.FakeArmy, CityBuffEventType.Remove));
        }
    }
}

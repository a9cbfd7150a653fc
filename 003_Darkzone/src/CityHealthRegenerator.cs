/*
 * Restores health to the current player's damaged cities over time. Init subscribes to city events
 * and seeds cityPollList with every city below MaxHealth. OnCityEvent adds damaged or newly
 * created cities and drops demolished ones. Each GenerateResources call runs one minute of
 * Regenerate, which heals the listed cities whose damage cooldown has elapsed and drops any that
 * reach full health. Dispose empties the list and unsubscribes, so Init must run again before
 * ticks have anything to heal.
 */
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Resource;
using MeltaTro.Data;

public class CityHealthRegenerator : IResourceGenerator {
    /// <summary>
    /// Holds only cities that were below MaxHealth when added, each at most once. The capacity of 8
    /// is only an initial size.
    /// </summary>
    public List<City> cityPollList;

    public CityHealthRegenerator() {
        cityPollList = new List<City>(8);
    }

    public void Init() {
        Player player = Player.GetCurrentPlayer();
        // Without a player or controller, Init returns before subscribing, so no city event ever
        // reaches this regenerator.
        if (player == null || player.Controller == null) {
            LogUtils.LogError(("Player not present when attempting to initialise city health generator"));
            return;
        }

        // The subscription is made before the scan, so a city damaged while Init is running is
        // still caught by OnCityEvent.
        PlayerEvents.Get().CityEvent += OnCityEvent;

        List<City> cities = player.GetCities();
        for (int i = 0; i < cities.Count; i++) {
            City city = cities[i];
            if (city.Health < city.MaxHealth) {
                AddDamagedCity(city);
            } 
        }
    }

    private void OnCityEvent(object sender, System.EventArgs e) {
        // The direct cast requires every CityEvent to carry CityEventArgs; any other argument type
        // throws InvalidCastException.
        CityEventArgs cityEventArgs = (CityEventArgs)e;
        City city = cityEventArgs.City;
        if (cityEventArgs.EventType == CityEventType.Damaged) {
            AddDamagedCity(city);
        }
        else if (cityEventArgs.EventType == CityEventType.Created) {
            // A created city joins the list only if it is already below MaxHealth, because
            // AddDamagedCity filters out healthy ones.
            AddDamagedCity(city);
        }
        else if ((cityEventArgs.EventType == CityEventType.DemolishComplete)) {
            RemoveDamagedCity(city);
        }
    }

    public void Dispose() {
        cityPollList.Clear();
        GameSession session = GameSession.GetCurrentSession();
        if (session != null) {
            session.GetPlayerEvents().CityEvent -= OnCityEvent;
        }
    }

    public  void Regenerate(int numOfMinutes) {
        for (int i = 0; i < cityPollList.Count; i++) {
            City city = cityPollList[i];
            // A LastDamagedTime of 0 or less heals at once. Otherwise the cooldown must be
            // strictly exceeded: damaged at 1000 with a 300-second cooldown, the city first heals
            // at server time 1301.
            if (city.LastDamagedTime <= 0 || city.LastDamagedTime + City.GetCityRegenCooldownSeconds() < TimerManager.GetServerTimeSeconds()) {
                city.Regenerate(numOfMinutes);
            }

            // Once a city is back at full health it leaves the list, so later ticks skip it.
            if (city.Health >= city.MaxHealth) {
                RemoveDamagedCity(city);
            }
        }
    }

    /// <summary>
    /// A city reported twice while damaged is listed only once, so it regenerates once per tick.
    /// </summary>
    private void AddDamagedCity(City city) {
        if (city.Health >= city.MaxHealth || cityPollList.Contains(city)) {
            return;
        }

        cityPollList.Add(city);
    }

    private void RemoveDamagedCity(City city) {
        cityPollList.Remove(city);
    }

    /// <summary>
    /// Each call counts as one minute of regeneration for every eligible city.
    /// </summary>
    public void GenerateResources() {
        Regenerate(1);
    }
}

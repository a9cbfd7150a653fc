/*
 * Packages a city, its event kind, an initial-placement flag and prior coordinates for event
 * handlers; the previous coordinates are either read from the city at construction or passed in
 * explicitly.
 */
using System;
using MeltaTro.Data;

// This class passes data into a custom delegate when events in the city objects are triggered.
public class CityEventArgs : EventArgs {
    public CityEventArgs(City city, CityEventType eventType) : this(city, eventType, false) { }
    public CityEventArgs(City city, CityEventType eventType, bool initialPlacement) {
        this.City = city;
        this.EventType = eventType;
        this.InitialPlacement = initialPlacement;
        // Without explicit coordinates, the previous position is the city's position at
        // construction, so raise the event before moving the city.
        this.PreviousX = city.GetX();
        this.PreviousY = city.GetY();
    }
    /// <summary>
    /// Takes the old coordinates from the caller; InitialPlacement is always false here.
    /// </summary>
    public CityEventArgs(City city, int previousX, int previousY, CityEventType eventType) {
        this.City = city;
        this.PreviousX = previousX;
        this.PreviousY = previousY;
        this.EventType = eventType;
        this.InitialPlacement = false;
    }

    public CityEventType EventType { get; set; }
    public City City { get; set; }
    public int PreviousX { get; set; }
    public int PreviousY { get; set; }
    public bool InitialPlacement { get; set; }
}

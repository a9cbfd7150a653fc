/*
 * Payload naming a city, a city buff type and the kind of event. The city is a public readonly
 * field, while the two enums are read through getter-only properties.
 */
using System;
using MeltaTro.Data;

public class CityBuffEventArgs: EventArgs
{
    public readonly City city;
    private CityBuffEventType cityBuffEventType;
    private CityBuffType cityBuffType;

    public CityBuffEventArgs(City city, CityBuffType cityBuffType, CityBuffEventType cityBuffEventType)
    {
        this.city = city;
        this.cityBuffType = cityBuffType;
        this.cityBuffEventType = cityBuffEventType;
    }

    public CityBuffEventType CityBuffEventType
    {
        get { return cityBuffEventType; }
    }

    public CityBuffType CityBuffType
    {
        get { return cityBuffType; }
    }
}

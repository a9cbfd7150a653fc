/// <summary>
/// Byte-backed city buff kinds: shield 0, anti-scout 1 and fake army 2.
/// </summary>
public enum CityBuffType : byte
{
    Shield,
    AntiScout,
    FakeArmy
}

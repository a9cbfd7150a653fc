/// <summary>
/// Cache with paired Init and Clear lifecycle calls.
/// </summary>
public interface ICacheInstance {
    void Init();
    void Clear();
}

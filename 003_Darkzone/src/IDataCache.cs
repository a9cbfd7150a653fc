/// <summary>
/// Data cache with Init and Clear, the same shape as ICacheInstance.
/// </summary>
public interface IDataCache
{
    void Init();
    void Clear();
}

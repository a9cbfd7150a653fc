/// <summary>
/// Counter events; Added is another name for Created, and both are 0.
/// </summary>
public enum CounterEventType
{
    Created,
    Updated,
    Added = Created
}

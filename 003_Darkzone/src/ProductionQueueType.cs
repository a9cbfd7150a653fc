/// <summary>
/// Names the four production queues, Infantry (0) to Hospital (3).
/// </summary>
public enum ProductionQueueType
{
	Infantry,
	Vehicle,
	Defense,
	Hospital
}

/// <summary>
/// Progress notification for a finished production queue, keeping the city uid, the queue subtype
/// and the subtype of the last unit produced.
/// </summary>
public class ProductionCompleteProgressNotification : ProgressNotification {
	public long cityUid;
	public string productionQueueSubtype;
	public string lastUnitSubtype;

	public ProductionCompleteProgressNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.cityUid = this.ParseLong("city_uid");
		this.productionQueueSubtype = this.ParseString("productionqueue_subtype");
		this.lastUnitSubtype = this.ParseString("last_unit_subtype");
	}
}

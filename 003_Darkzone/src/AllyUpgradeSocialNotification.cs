/*
 * Social notification for an upgraded structure: reads the structure uid and outpost coordinates,
 * then scans every city of the current player for a structure with that uid and keeps it.
 */
using MeltaTro.Data;

public class AllyUpgradeSocialNotification : SocialNotification {
	public long structureUid;
	public Structure structure;
	public string stuctureSubtypeString;

	public int outpostX;
	public int outpostY;

	public AllyUpgradeSocialNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{
		this.structureUid = this.ParseLong("structure_uid");

		this.outpostX = this.ParseInt("city_x");
		this.outpostY = this.ParseInt("city_y");

		var determined = false;
		var cities = Player.GetCurrentPlayer().GetCities();
		for (var i = 0; i < cities.Count && !determined; i++)
		{
			var structures = cities[i].GetStructures();
			for (var j = 0; j < structures.Count; j++)
			{
				if (structures[j].GetUidObject().GetUniqueId() == this.structureUid)
				{
					// Stays null when no city of the current player holds a structure with a
					// matching uid.
					this.structure = structures[j];
					determined = true;
				}
			}
		}
	}
}

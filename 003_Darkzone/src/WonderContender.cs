/// <summary>
/// Holds one alliance's entry in a mothership contest: its uid, name, tag and how many dropships it
/// has committed. The count starts at 1 because an instance is created for the first march found,
/// and AddDropship adds one for each later march with the same tag.
/// </summary>
public class WonderContender
{
	private long allianceUid;
	private string allianceName;
	private string allianceTag;
	private int numDropships;

	public WonderContender(long allianceUid, string allianceName, string allianceTag)
	{
		this.allianceUid = allianceUid;
		this.allianceName = allianceName;
		this.allianceTag = allianceTag;
		numDropships = 1;
	}

	public long GetUID()
	{
		return allianceUid;
	}

	public string GetName()
	{
		return allianceName;
	}

	public string GetTag()
	{
		return allianceTag;
	}

	public int GetNumDropships()
	{
		return numDropships;
	}

	public void AddDropship()
	{
		numDropships += 1;
	}
}

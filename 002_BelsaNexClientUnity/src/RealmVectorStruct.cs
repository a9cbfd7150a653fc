/// <summary>
/// A position on the realm grid; Invalid stands for no position.
/// </summary>
public struct RealmVectorStruct
{
	public static readonly RealmVectorStruct Invalid = new RealmVectorStruct(int.MinValue, int.MinValue);

	public int x;
	public int y;

	public RealmVectorStruct(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static RealmVectorStruct operator +(RealmVectorStruct a, RealmVectorStruct b)
	{
		return new RealmVectorStruct(a.x + b.x, a.y + b.y);
	}

	public static RealmVectorStruct operator -(RealmVectorStruct a, RealmVectorStruct b)
	{
		return new RealmVectorStruct(a.x - b.x, a.y - b.y);
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}

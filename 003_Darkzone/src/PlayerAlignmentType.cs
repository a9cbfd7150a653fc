/// <summary>
/// Relation of another player: Friendly 0, Enemy 1, NonAggression 2.
/// </summary>
public enum PlayerAlignmentType
{
	Friendly,
	Enemy,
	NonAggression,
	/// <summary>
	/// Alliance is 0, the same as Friendly, so the two cannot be told apart at runtime.
	/// </summary>
	Alliance = Friendly
}

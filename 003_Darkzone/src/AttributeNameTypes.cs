/// <summary>
/// Six attribute names, valued 0 to 5 from Attack to Load.
/// </summary>
public enum AttributeNameTypes
{
    Attack,
    MonsterAttack,
    Defense,
    Health,
    Speed,
    Load
}

/// <summary>
/// 趼硐伺喞
/// </summary>
public enum BorderRelation
{
    Isolated, //趼傺
    Beside, //趼鞞
    Opposite, //趼迗
}

/// <summary>
/// Ten trap types; None is zero, so an unset field reads as None.
/// </summary>
public enum TrapType
{
    None,
    Trick,
    Regular,
    Nook,
    Extreme,
    ExtremePlus,
    Antigravity,
    Traverse,
    TraversePlus,
    Move,
}

/// <summary>
/// Four trap position values; Nolimit is the zero default, Center the last.
/// </summary>
public enum TrapPosition
{
    Nolimit,
    Nook,
    Continuity,
    Center,
}

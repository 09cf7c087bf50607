/// <summary>
/// Two route values, cw and ccw; cw is the zero default.
/// </summary>
public enum MoveRoute
{
    cw,
    ccw,
}

/// <summary>
/// Two player states, Live and Died; Live is the zero default.
/// </summary>
public enum PlayerStatus
{
    Live,
    Died,
}

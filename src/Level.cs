/// <summary>
/// Five level values, from lv1_Guide (zero) up to Lv5_IntoHell (four).
/// </summary>
public enum Level
{
    lv1_Guide,
    Lv2_HaveATry,
    Lv3_BeCareful,
    Lv4_RushHour,
    Lv5_IntoHell,
}

/// <summary>
/// Two phases of the day, isDay (0) and isNight (1).
/// </summary>
public enum dayTime
{
    isDay,
    isNight
}

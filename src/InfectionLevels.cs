/// <summary>
/// Three infection levels; HIGH is declared first, so it is the default value 0.
/// </summary>
public enum InfectionLevels
{
    HIGH,
    LOW,
    NONE
}
